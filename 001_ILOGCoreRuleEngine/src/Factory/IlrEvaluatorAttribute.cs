/*
 * Attribute carrying an evaluator's return type, either as a TypeCode or as a B2X type string.
 * Each constructor fills one of them, leaving the other at its default: TypeCode.Empty or null.
 */
using System;
namespace ILOG.CoreRuleEngine.Factory {
internal class IlrEvaluatorAttribute : System.Attribute {
    private System.TypeCode returnType;
    private string b2xReturnType;

    public IlrEvaluatorAttribute(System.TypeCode returnType) {
        this.returnType = returnType;
    }
    public IlrEvaluatorAttribute(String b2xReturnType) {
        this.b2xReturnType = b2xReturnType;
    }
    public System.TypeCode Code {
        get { return returnType; }
    }
    public String B2XCode {
        get { return b2xReturnType; }
    }
}  
}
