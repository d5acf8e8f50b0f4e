/*
 * Models a class destructor as a special method tied to one declaring class. Assigning a declaring
 * class keeps both sides in step: the previous class has its destructor cleared, the new class
 * gets this instance as its destructor, and a declaringClass update is then fired. The name comes
 * from the declaring class, the return and member type are the model's void type, and attempts to
 * change either type throw.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System;
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDynamicDestructor : ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicMethod, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableDestructor, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableMethod, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableMemberWithParameter, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableMember, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableModelElement, ILOG.CoreRuleEngine.Bom.IlrDestructor, ILOG.CoreRuleEngine.Bom.IlrMethod, ILOG.CoreRuleEngine.Bom.IlrMemberWithParameter, ILOG.CoreRuleEngine.Bom.IlrMember, ILOG.CoreRuleEngine.Bom.IlrModelElement, ILOG.CoreRuleEngine.Bom.IlrProperties, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicDestructor()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicDestructor(ILOG.CoreRuleEngine.Bom.IlrObjectModel objectModel)
            : base(objectModel)
        {
        }

        /// <summary>
        /// The base constructor receives a null name; SetDeclaringClass then links the destructor
        /// and the class in both directions.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicDestructor(ILOG.CoreRuleEngine.Bom.IlrObjectModel objectModel, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass aClass)
            : base(objectModel, (string)null, aClass, false)
        {
            this.SetDeclaringClass(aClass);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SetDeclaringClass(ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass aClass)
        {
            // Order matters here: the old class is detached before parentClass is replaced,
            // otherwise the old class would keep pointing at this destructor.
            ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass oldDeclaringClass = this.parentClass;
            if (this.parentClass != null)
            {
                this.parentClass.SetDestructor(null);
            }
            this.parentClass = aClass;
            // Passing null detaches the destructor from its class without attaching it anywhere
            // else.
            if (this.parentClass != null)
            {
                this.parentClass.SetDestructor(this);
            }
            this.FireUpdate("declaringClass", (object)oldDeclaringClass, (object)aClass);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string GetName()
        {
            // For a declaring class named Order, the name is "~Order". With no declaring class,
            // the name is null.
            ILOG.CoreRuleEngine.Bom.IlrClass class_ren = this.GetDeclaringClass();
            if (class_ren == null)
            {
                return null;
            }
            return "~" + class_ren.GetName();
        }

        /// <summary>
        /// These flags let callers tell a destructor apart from ordinary methods and constructors,
        /// even though it derives from the method type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsMethod()
        {
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsConstructor()
        {
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsDestructor()
        {
            return true;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override ILOG.CoreRuleEngine.Bom.IlrType GetReturnType()
        {
            return this.GetObjectModel().GetVoidType();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override ILOG.CoreRuleEngine.Bom.IlrType GetMemberType()
        {
            return this.GetReturnType();
        }

        /// <summary>
        /// The type is fixed to void, so both type setters refuse any change with
        /// NotSupportedException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SetMemberType(ILOG.CoreRuleEngine.Bom.IlrType type)
        {
            throw new System.NotSupportedException();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SetReturnType(ILOG.CoreRuleEngine.Bom.IlrType returnType)
        {
            throw new System.NotSupportedException();
        }
    }
}
