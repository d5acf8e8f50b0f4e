/*
 * Models a statement that binds a name to a value, either untyped or with a declared class.
 * Whether the type is set decides its flavour: GetStrongTyping is true for a typed binding, while
 * IsBind and IsVar split the untyped ones by the bind flag. A typed statement therefore answers
 * false to both. Modifiers accumulate as bit flags.
 */
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public sealed class IlrBindStatement : IlrBaseStatement
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private string name;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private IlrValue value_ren;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private IlrReflectClass type;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private int modifier;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private bool bind;
	
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private bool hasDefaultValue;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBindStatement(System.String name, IlrValue value_ren)
	{
		// Untyped with bind true, so IsBind holds.
		hasDefaultValue = false;
		modifier = 0;
		this.name = name;
		this.value_ren = value_ren;
		this.bind = true;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBindStatement(System.String name, IlrValue value_ren, bool bind)
	{
		hasDefaultValue = false;
		modifier = 0;
		this.name = name;
		this.value_ren = value_ren;
		this.bind = bind;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBindStatement(System.String name, IlrReflectClass type, IlrValue value_ren, bool hasDefaultValue)
	{
		// hasDefaultValue is cleared first and then overwritten from the argument; bind is left
		// false.
		this.hasDefaultValue = false;
		modifier = 0;
		this.name = name;
		this.type = type;
		this.value_ren = value_ren;
		this.hasDefaultValue = hasDefaultValue;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBindStatement(System.String name, IlrType clazz, IlrValue value_ren)
	{
		hasDefaultValue = false;
		modifier = 0;
		this.name = name;
		// The type's object model must be an IlrReflect, or the cast throws InvalidCastException.
		// The class is then mapped through it.
		IlrReflect reflect = (IlrReflect) clazz.GetObjectModel();
		this.type = reflect.MapClass(clazz);
		this.value_ren = value_ren;
	}

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void SetModifier(int modifier)
	{
        // Flags are ORed in, so SetModifier(1) then SetModifier(4) leaves 5, and passing 0 changes
        // nothing.
        this.modifier |= modifier;
	}

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public int GetModifier()
	{
        return modifier;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public System.String GetName()
	{
		return name;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrValue GetValue()
	{
		return value_ren;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public bool HasDefaultValue()
	{
		return hasDefaultValue;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public bool GetStrongTyping()
	{
		return type != null;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrReflectClass GetType()
	{
		return type;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void SetType(IlrReflectClass type)
	{
		this.type = type;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void SetValue(IlrValue value_ren)
	{
		this.value_ren = value_ren;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public bool IsBind()
	{
		// A typed statement is never a bind, whatever the flag says.
		return bind && type == null;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public bool IsVar()
	{
		return !bind && type == null;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override System.Object ExploreStatement(IlrFactoryExplorer explorer)
	{
		return explorer.ExploreStatement(this);
	}
}

}
