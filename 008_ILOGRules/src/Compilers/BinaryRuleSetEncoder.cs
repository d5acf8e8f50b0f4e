/*
 * Serializes a rule set into a compact binary form. Each builder call appends a one-byte opcode
 * and its operands to an in-memory buffer, and every string operand is replaced by an int index
 * into a shared constant pool of distinct strings. Integers, booleans and enum values are written
 * inline after the opcode, in an order that differs per opcode. WriteTo then emits the pool
 * (count, then the strings in index order), the opcode count and the raw buffer bytes, so the
 * strings come before the indices that refer to them. All builder calls must come before WriteTo,
 * which closes the buffer.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;
using ILOG.Rules.BusinessModel;
using RuleSetOpCode = ILOG.Rules.Compilers.RuleSet.OpCode;

namespace ILOG.Rules.Compilers
{
internal class BinaryRuleSetEncoder :
  IRuleSetBuilder
{
  /// <summary>
  /// Initial capacity of the buffer's MemoryStream, 131072 bytes (128 KiB); the stream grows past
  /// it as needed, so this value only saves early reallocations.
  /// </summary>
  private const int DEFAULT_BUFFER_SIZE = 131072;

  /// <summary>
  /// Read only by Constant, which uses it to find the type whose converter turns a constant into
  /// text.
  /// </summary>
  private BomModel model;
  /// <summary>
  /// Maps each interned string to its pool index. It is kept in step with constantPoolList, which
  /// holds the same strings in index order so WriteConstantPool can emit them by position.
  /// </summary>
  private Hashtable constantPool = new Hashtable ();
  private ArrayList constantPoolList = new ArrayList ();
  /// <summary>
  /// Holds the encoded opcode stream until WriteTo copies it out; WriteTo closes it, so an encoder
  /// can be written out only once.
  /// </summary>
  private BinaryWriter buffer = new BinaryWriter (
    new MemoryStream (DEFAULT_BUFFER_SIZE));
  /// <summary>
  /// Counts opcodes only, not operand bytes; WriteTo stores it ahead of the buffer so the number of
  /// instructions is known without scanning.
  /// </summary>
  private int opCodeNumber = 0;
  
  public BinaryRuleSetEncoder (
    BomModel      model)
  {
    this.model = model;
  }
  
  public void WriteTo (
    BinaryWriter  writer)
  {
    // The pool must be written before the rule set, because the rule-set bytes hold only indices
    // into it.
    WriteConstantPool (writer);
    WriteRuleSet (writer);
  }
  
  private void WriteConstantPool (
    BinaryWriter  writer)
  {
    // Equals constantPoolList.Count, since GetStringIndex adds to both together; an encoder that
    // never received a string writes 0 and no strings.
    writer.Write (constantPool.Count);
    
    // BinaryWriter.Write(string) prefixes each string with its encoded length, so no separator is
    // needed; list order gives the strings indices 0, 1, 2 and so on.
    foreach (string s in constantPoolList)
      writer.Write (s);
  }
  
  private void WriteRuleSet (
    BinaryWriter  writer)
  {
    // The count is written before the bytes. For example, an inParameter opcode followed by an
    // assign opcode gives 2, followed by 10 bytes (1 + 4 + 4 for the first opcode, 1 for the
    // second).
    writer.Write (opCodeNumber);
    MemoryStream s = (MemoryStream) buffer.BaseStream;
    // MemoryStream.WriteTo copies the stream's whole content whatever its current position, so no
    // rewind is needed first.
    s.WriteTo (writer.BaseStream);
    // Closing also closes the MemoryStream, so a second WriteTo or any later builder call throws
    // ObjectDisposedException.
    buffer.Close ();
  }
  
  private int GetStringIndex (
    string        s)
  {
    int n;
    
    // Interns s: its first occurrence takes the next free index and later ones reuse it. For
    // example, "Customer", "age", "Customer" yield 0, 1, 0. A null s makes Hashtable throw
    // ArgumentNullException.
    if (! constantPool.ContainsKey (s))
    {
      constantPoolList.Add (s);
      // The index is taken after Add, so it is the new string's position in the list.
      n = constantPoolList.Count - 1;
      constantPool [s] = n;
    }
    else
      n = (int) constantPool [s];
    
    return n; 
  }
  
  private void Write (
    RuleSetOpCode  op)
  {
    // Every opcode goes through this overload, which keeps opCodeNumber equal to the number of
    // opcode bytes in the buffer.
    ++ opCodeNumber;
    // Only the low byte of the enum value is stored, so each opcode takes exactly one byte.
    buffer.Write ((byte) op);
  }
  
  private void Write (
    string    s)
  {
    // A string operand always costs a 4-byte little-endian index, however long the string is, and
    // repeated strings take no extra pool space.
    buffer.Write (GetStringIndex (s));
  }
  
  /// <seealso cref="IRuleSetBuilder.InParameter"/>
  public void InParameter (
    string name,
    string type)
  {
    // The in, out and in-out parameter, static property and static field opcodes share one layout:
    // opcode, name index, type index.
    Write (RuleSetOpCode.inParameter);
    Write (name);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.OutParameter"/>
  public void OutParameter (
    string name,
    string type)
  {
    Write (RuleSetOpCode.outParameter);
    Write (name);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.InOutParameter"/>
  public void InOutParameter (
    string name,
    string type)
  {
    Write (RuleSetOpCode.inOutParameter);
    Write (name);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.StaticProperty"/>
  public void StaticProperty (
    string name,
    string type)
  {
    Write (RuleSetOpCode.staticProperty);
    Write (name);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.GreaterThanTest"/>
  public void GreaterThanTest ()
  {
    Write (RuleSetOpCode.greaterThanTest);
  }
    
  /// <seealso cref="IRuleSetBuilder.Property"/>
  public void Property (
    string name)
  {
    Write (RuleSetOpCode.property);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartSimpleCondition"/>
  public void StartSimpleCondition (
    string variable,
    string type)
  {
    Write (RuleSetOpCode.startSimpleCondition);
    Write (variable);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.Assign"/>
  public void Assign ()
  {
    Write (RuleSetOpCode.assign);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndExistsCondition"/>
  public void EndExistsCondition ()
  {
    Write (RuleSetOpCode.endExistsCondition);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndElse"/>
  public void EndElse ()
  {
    Write (RuleSetOpCode.endElse);
  }
    
  /// <seealso cref="IRuleSetBuilder.Field"/>
  public void Field (
    string name)
  {
    Write (RuleSetOpCode.field);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.True"/>
  public void True ()
  {
    Write (RuleSetOpCode.then_true);
  }
    
  /// <seealso cref="IRuleSetBuilder.Null"/>
  public void Null ()
  {
    Write (RuleSetOpCode.then_null);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartEvaluate"/>
  public void StartEvaluate ()
  {
    Write (RuleSetOpCode.startEvaluate);
  }
    
  /// <seealso cref="IRuleSetBuilder.Divide"/>
  public void Divide ()
  {
    Write (RuleSetOpCode.divide);
  }
    
  /// <seealso cref="IRuleSetBuilder.LessOrEqualTest"/>
  public void LessOrEqualTest ()
  {
    Write (RuleSetOpCode.lessOrEqualTest);
  }
    
  /// <seealso cref="IRuleSetBuilder.NotEqualTest"/>
  public void NotEqualTest ()
  {
    Write (RuleSetOpCode.notEqualTest);
  }
    
  /// <seealso cref="IRuleSetBuilder.Bind"/>
  public void Bind (
    string name)
  {
    Write (RuleSetOpCode.bind);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.New"/>
  public void New (
    int arguments,
    string type)
  {
    // Layout is opcode, raw int argument count, then type index. Array puts its int after the
    // type, so each opcode's operands must be read back in exactly the order written here.
    Write (RuleSetOpCode.NEW);
    buffer.Write (arguments);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.LessThanTest"/>
  public void LessThanTest ()
  {
    Write (RuleSetOpCode.lessThanTest);
  }
    
  /// <seealso cref="IRuleSetBuilder.Priority"/>
  public void Priority ()
  {
    Write (RuleSetOpCode.priority);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndNotCondition"/>
  public void EndNotCondition ()
  {
    Write (RuleSetOpCode.endNotCondition);
  }
    
  /// <seealso cref="IRuleSetBuilder.EqualTest"/>
  public void EqualTest ()
  {
    Write (RuleSetOpCode.equalTest);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartCollectCondition"/>
  public void StartCollectCondition (
    string variable)
  {
    Write (RuleSetOpCode.startCollectCondition);
    Write (variable);
  }
    
  /// <seealso cref="IRuleSetBuilder.Assert"/>
  public void Assert ()
  {
    Write (RuleSetOpCode.assert);
  }
    
  /// <seealso cref="IRuleSetBuilder.Binding"/>
  public void Binding (
    string name)
  {
    Write (RuleSetOpCode.binding);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.Array"/>
  public void Array (
    string componentType,
    int elements)
  {
    // The component type index comes first and the element count second, the reverse of New.
    Write (RuleSetOpCode.array);
    Write (componentType);
    buffer.Write (elements);
  }
    
  /// <seealso cref="IRuleSetBuilder.Constant"/>
  public void Constant (
    string type,
    Object v)
  {
    // The converter is looked up before anything is written, so if FindType or GetConverter
    // throws, no partial then_constant entry is left in the buffer.
    System.ComponentModel.TypeConverter tc = BomTypeDescriptor.GetConverter (model.FindType (type));
    
    Write (RuleSetOpCode.then_constant);
    Write (type);
    // The converter's assembly-qualified type name is pooled next to the text it produces, which
    // ties the value's string form to the converter that made it.
    Write (tc.GetType ().AssemblyQualifiedName);
    // Invariant culture keeps the text independent of the current culture. For example, a numeric
    // converter stores 1.5 as "1.5" and never as "1,5". The text is pooled like any other string.
    Write (tc.ConvertToString (null, CultureInfo.InvariantCulture, v));
  }
    
  /// <seealso cref="IRuleSetBuilder.Multiply"/>
  public void Multiply ()
  {
    Write (RuleSetOpCode.multiply);
  }
    
  /// <seealso cref="IRuleSetBuilder.AndTest"/>
  public void AndTest (
    int arguments)
  {
    Write (RuleSetOpCode.andTest);
    // The operand count is written raw as a 4-byte int and is not pooled; OrTest uses the same
    // layout.
    buffer.Write (arguments);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndEvaluate"/>
  public void EndEvaluate ()
  {
    Write (RuleSetOpCode.endEvaluate);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndCollectElement"/>
  public void EndCollectElement ()
  {
    Write (RuleSetOpCode.endCollectElement);
  }
    
  /// <seealso cref="IRuleSetBuilder.NotTest"/>
  public void NotTest ()
  {
    Write (RuleSetOpCode.notTest);
  }
    
  /// <seealso cref="IRuleSetBuilder.Property"/>
  public void Property (
    string name,
    bool val)
  {
    Write (RuleSetOpCode.propertyBoolean);
    Write (name);
    // BinaryWriter stores a bool as one byte, 1 for true and 0 for false. This is the only opcode
    // with a bool operand.
    buffer.Write (val);
  }
    
  /// <seealso cref="IRuleSetBuilder.Property"/>
  public void Property (
    string name,
    string val)
  {
    Write (RuleSetOpCode.propertyString);
    Write (name);
    // Unlike the bool overload, the value is pooled, so equal string values across properties
    // share one pool entry.
    Write (val);
  }
    
  /// <seealso cref="IRuleSetBuilder.Not"/>
  public void Not ()
  {
    Write (RuleSetOpCode.then_not);
  }
    
  /// <seealso cref="IRuleSetBuilder.Subtract"/>
  public void Subtract ()
  {
    Write (RuleSetOpCode.subtract);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndSimpleCondition"/>
  public void EndSimpleCondition ()
  {
    Write (RuleSetOpCode.endSimpleCondition);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartElse"/>
  public void StartElse ()
  {
    Write (RuleSetOpCode.startElse);
  }
    
  /// <seealso cref="IRuleSetBuilder.False"/>
  public void False ()
  {
    Write (RuleSetOpCode.then_false);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartInClause"/>
  public void StartInClause ()
  {
    Write (RuleSetOpCode.startInClause);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndRule"/>
  public void EndRule ()
  {
    Write (RuleSetOpCode.endRule);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndThen"/>
  public void EndThen ()
  {
    Write (RuleSetOpCode.endThen);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndInClause"/>
  public void EndInClause ()
  {
    Write (RuleSetOpCode.endInClause);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartFromClause"/>
  public void StartFromClause ()
  {
    Write (RuleSetOpCode.startFromClause);
  }
    
  /// <seealso cref="IRuleSetBuilder.Update"/>
  public void Update ()
  {
    Write (RuleSetOpCode.update);
  }
    
  /// <seealso cref="IRuleSetBuilder.StaticField"/>
  public void StaticField (
    string name,
    string type)
  {
    Write (RuleSetOpCode.staticField);
    Write (name);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.StaticMethodCall"/>
  public void StaticMethodCall (
    string name,
    int arguments,
    string type)
  {
    Write (RuleSetOpCode.staticMethodCall);
    Write (name);
    // Operands are the name index, the raw argument count and the type index, in that order;
    // MethodCall writes only the name and the count.
    buffer.Write (arguments);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.Add"/>
  public void Add ()
  {
    Write (RuleSetOpCode.add);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartCollectElement"/>
  public void StartCollectElement (
    string type)
  {
    Write (RuleSetOpCode.startCollectElement);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartRule"/>
  public void StartRule (
    string name)
  {
    Write (RuleSetOpCode.startRule);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.GreaterOrEqualTest"/>
  public void GreaterOrEqualTest ()
  {
    Write (RuleSetOpCode.greaterOrEqualTest);
  }
    
  /// <seealso cref="IRuleSetBuilder.Retract"/>
  public void Retract ()
  {
    Write (RuleSetOpCode.retract);
  }
    
  /// <seealso cref="IRuleSetBuilder.Parameter"/>
  public void Parameter (
    string name)
  {
    Write (RuleSetOpCode.parameter);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.Variable"/>
  public void Variable (
    string name)
  {
    Write (RuleSetOpCode.variable);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndFromClause"/>
  public void EndFromClause ()
  {
    Write (RuleSetOpCode.endFromClause);
  }
    
  /// <seealso cref="IRuleSetBuilder.OrTest"/>
  public void OrTest (
    int arguments)
  {
    Write (RuleSetOpCode.orTest);
    buffer.Write (arguments);
  }
    
  /// <seealso cref="IRuleSetBuilder.UnaryTest"/>
  public void UnaryTest ()
  {
    Write (RuleSetOpCode.unaryTest);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartNotCondition"/>
  public void StartNotCondition (
    string type)
  {
    Write (RuleSetOpCode.startNotCondition);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartThen"/>
  public void StartThen ()
  {
    Write (RuleSetOpCode.startThen);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndCollectCondition"/>
  public void EndCollectCondition ()
  {
    Write (RuleSetOpCode.endCollectCondition);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartExistsCondition"/>
  public void StartExistsCondition (
    string type)
  {
    Write (RuleSetOpCode.startExistsCondition);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.Cast"/>
  public void Cast (
    string type)
  {
    Write (RuleSetOpCode.cast);
    Write (type);
  }
    
  /// <seealso cref="IRuleSetBuilder.MethodCall"/>
  public void MethodCall (
    string name,
    int arguments)
  {
    Write (RuleSetOpCode.methodCall);
    Write (name);
    buffer.Write (arguments);
  }
    
  /// <seealso cref="IRuleSetBuilder.DeclareFlowTask"/>
  public void DeclareFlowTask (
    string name)
  {
    Write (RuleSetOpCode.declareFlowTask);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartFlowTask"/>
  public void StartFlowTask (
    string name)
  {
    Write (RuleSetOpCode.startFlowTask);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndFlowTask"/>
  public void EndFlowTask ()
  {
    Write (RuleSetOpCode.endFlowTask);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartFlow"/>
  public void StartFlow ()
  {
    Write (RuleSetOpCode.startFlow);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndFlow"/>
  public void EndFlow ()
  {
    Write (RuleSetOpCode.endFlow);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartConditionalGotoStatement"/>
  public void StartConditionalGotoStatement (
    string target)
  {
    Write (RuleSetOpCode.startConditionalGoto);
    Write (target);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndConditionalGotoStatement"/>
  public void EndConditionalGotoStatement ()
  {
    Write (RuleSetOpCode.endConditionalGoto);
  }
    
  /// <seealso cref="IRuleSetBuilder.GotoStatement"/>
  public void GotoStatement (
    string target)
  {
    // The target is pooled like any name, so a goto and the TaskStatement or EmptyStatement
    // carrying the same label text share one index.
    Write (RuleSetOpCode.goto_);
    Write (target);
  }
    
  /// <seealso cref="IRuleSetBuilder.TaskStatement"/>
  public void TaskStatement (
    string label,
    string task)
  {
    Write (RuleSetOpCode.flowTask);
    Write (label);
    Write (task);
  }
    
  /// <seealso cref="IRuleSetBuilder.EmptyStatement"/>
  public void EmptyStatement (
    string label)
  {
    Write (RuleSetOpCode.empty);
    Write (label);
  }
    
  /// <seealso cref="IRuleSetBuilder.DeclareRuleTask"/>
  public void DeclareRuleTask (
    string name)
  {
    Write (RuleSetOpCode.DECLARE_RULE_TASK);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartRuleTask"/>
  public void StartRuleTask (
    string name)
  {
    Write (RuleSetOpCode.START_RULE_TASK);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndRuleTask"/>
  public void EndRuleTask ()
  {
    Write (RuleSetOpCode.END_RULE_TASK);
  }

  /// <seealso cref="IRuleSetBuilder.Ordering"/>
  public void Ordering (
    ILOG.Rules.RuleTaskOrdering  ordering)
  {
    Write (RuleSetOpCode.ordering);
    // The enum value is narrowed to one byte, as in Algorithm and Firing, so only its low byte is
    // kept.
    buffer.Write ((byte) ordering);
  }

  /// <seealso cref="IRuleSetBuilder.Algorithm"/>
  public void Algorithm (
    ILOG.Rules.RuleTaskAlgorithm  algorithm)
  {
    Write (RuleSetOpCode.algorithm);
    buffer.Write ((byte) algorithm);
  }

  /// <seealso cref="IRuleSetBuilder.StartSelect"/>
  public void StartSelect ()
  {
    Write (RuleSetOpCode.startSelect);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndSelect"/>
  public void EndSelect ()
  {
    Write (RuleSetOpCode.endSelect);
  }
  
  /// <seealso cref="IRuleSetBuilder.StartStaticSelect"/>
  public void StartStaticSelect ()
  {
    Write (RuleSetOpCode.startStaticSelect);
  }
  
  /// <seealso cref="IRuleSetBuilder.EndStaticSelect"/>
  public void EndStaticSelect ()
  {
    Write (RuleSetOpCode.endStaticSelect);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartDomain"/>
  public void StartDomain ()
  {
    Write (RuleSetOpCode.startDomain);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndDomain"/>
  public void EndDomain ()
  {
    Write (RuleSetOpCode.endDomain);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartRuleList"/>
  public void StartRuleList ()
  {
    Write (RuleSetOpCode.startRuleList);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndRuleList"/>
  public void EndRuleList ()
  {
    Write (RuleSetOpCode.endRuleList);
  }
    
  /// <seealso cref="IRuleSetBuilder.AddRule"/>
  public void AddRule (
    string name)
  {
    Write (RuleSetOpCode.addRule);
    Write (name);
  }
  
  /// <seealso cref="IRuleSetBuilder.DeclareFunctionTask"/>
  public void DeclareFunctionTask (
    string name)
  {
    Write (RuleSetOpCode.declareFunctionTask);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartFunctionTask"/>
  public void StartFunctionTask (
    string name)
  {
    Write (RuleSetOpCode.startFunctionTask);
    Write (name);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndFunctionTask"/>
  public void EndFunctionTask ()
  {
    Write (RuleSetOpCode.endFunctionTask);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartFunction"/>
  public void StartFunction ()
  {
    Write (RuleSetOpCode.startFunction);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndFunction"/>
  public void EndFunction ()
  {
    Write (RuleSetOpCode.endFunction);
  }
    
  /// <seealso cref="IRuleSetBuilder.Return"/>
  public void Return ()
  {
    Write (RuleSetOpCode.return_);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartInitialActions"/>
  public void StartInitialActions ()
  {
    Write (RuleSetOpCode.startInitialActions);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndInitialActions"/>
  public void EndInitialActions ()
  {
    Write (RuleSetOpCode.endInitialActions);
  }
    
  /// <seealso cref="IRuleSetBuilder.StartFinalActions"/>
  public void StartFinalActions ()
  {
    Write (RuleSetOpCode.startFinalActions);
  }
    
  /// <seealso cref="IRuleSetBuilder.EndFinalActions"/>
  public void EndFinalActions ()
  {
    Write (RuleSetOpCode.endFinalActions);
  }
  
  /// <seealso cref="IRuleSetBuilder.Firing"/>
  public void Firing (
    ILOG.Rules.RuleTaskFiring  v)
  {
    Write (RuleSetOpCode.firing);
    buffer.Write ((byte) v);
  }
  
  /// <seealso cref="IRuleSetBuilder.FiringLimit"/>
  public void FiringLimit (
    int  v)
  {
    Write (RuleSetOpCode.firingLimit);
    // The limit is written as a full 4-byte int, unlike the byte-sized enums of Ordering,
    // Algorithm and Firing.
    buffer.Write (v);
  }
  
  /// <seealso cref="IRuleSetBuilder.StartForeach"/>
  public void StartForeach (
    string name,
    string type)
  {
    // The loop variable name and its type are both pooled, following the same name-then-type
    // layout as StartSimpleCondition.
    Write (RuleSetOpCode.startForeach);
    Write (name);
    Write (type);
  }
  
  /// <seealso cref="IRuleSetBuilder.EndForeach"/>
  public void EndForeach ()
  {
    Write (RuleSetOpCode.endForeach);
  }
}
}
