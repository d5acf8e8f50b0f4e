/*
 * MsilMember keeps a reflection MemberInfo. MsilMethod narrows it to a MethodInfo and carries its
 * own list of MsilParameter name and type pairs. That list starts empty and is filled through
 * Parameters, separately from the parameters reflection reports for the method.
 */
using System.Collections.Generic;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
    public class MsilMember
    {
        protected MemberInfo mi;
        public MsilMember(MemberInfo mi)
        {
            this.mi = mi;
        }
        public MemberInfo Member
        {
            get
            {
                return mi;
            }
        }
    }
    public class MsilParameter
    {
        private System.Type type;
        private string name;
        public MsilParameter(string name, System.Type type) {
        this.name = name;
        this.type = type;
} 
        public string Name
        {
            get
            {
                return name;
            }
        }

    public System.Type Type {
    get {
      return this.type;
    } 
  } 
}

public class MsilMethod : MsilMember {
    private IList<MsilParameter> paras = new List<MsilParameter>();
    public MsilMethod(MethodInfo mi)
      : base(mi) {
    }
    public MethodInfo Method {
        get {
          // The constructor accepts only a MethodInfo, so this cast holds unless a subclass
          // reassigns the protected field.
          return (MethodInfo)mi;
        } 
      } 
    public IList<MsilParameter> Parameters {
        get {
          return this.paras;
        } 
      } 
  } 
}
