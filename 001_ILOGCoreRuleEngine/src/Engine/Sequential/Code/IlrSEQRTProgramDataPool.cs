/*
 * Collects the tables and constants that a sequential rule program needs while it is being built,
 * then turns them into an IlrSEQRTProgramData through GetData. Each category keeps its own list or
 * hash table, created on first insertion. Each Add or Put call returns the position of the new
 * entry, which callers keep so they can refer to that entry later. Constant objects, type names
 * and tuple mappings are deduplicated, so equal inputs share one index, while jump tables are
 * always appended. GetData belongs after the insertions are done, because the arrays it builds are
 * sized from the counts at that moment.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Code 
{
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Sequential.Tree;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;


/// <summary>
/// Each collection here is a plain ArrayList or Hashtable with no locking, and each Add or Put
/// reads a count and then appends as two separate steps, so one pool assumes that calls arrive one
/// at a time.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQRTProgramDataPool 
{
    //
    //  CONSTRUCTORS 
    //
    [EditorBrowsable(EditorBrowsableState.Never)]    
    public IlrSEQRTProgramDataPool() 
    {
        // Each collection listed here starts null and is created by the first Add or Put call for
        // its kind. Until then the count methods report 0 and the array getters return empty
        // arrays.
        typeTypeNames = null;
        typeNameIndexes = null;
        intJumpTables = null;
        intBinaryJumpTables = null;
        intMinMaxBinaryJumpTables = null;
        intEnumBinaryJumpTables = null;
        longJumpTables = null;
        longBinaryJumpTables = null;
        longMinMaxBinaryJumpTables = null;
        longEnumBinaryJumpTables = null;
        floatJumpTables = null;
        floatBinaryJumpTables = null;
        floatMinMaxBinaryJumpTables = null;
        floatEnumBinaryJumpTables = null;
        doubleJumpTables = null;
        doubleBinaryJumpTables = null;
        doubleMinMaxBinaryJumpTables = null;
        doubleEnumBinaryJumpTables = null;   
        uintJumpTables = null;
        uintBinaryJumpTables = null;
        uintMinMaxBinaryJumpTables = null;
        uintEnumBinaryJumpTables = null;
        ulongJumpTables = null;
        ulongBinaryJumpTables = null;
        ulongMinMaxBinaryJumpTables = null;
        ulongEnumBinaryJumpTables = null;   
        decimalJumpTables = null;
        dateJumpTables = null;
        decimalBinaryJumpTables = null;
        decimalMinMaxBinaryJumpTables = null;
        decimalEnumBinaryJumpTables = null;
        objectHashJumpTables = null;
        constantObjectHashJumpTables = null;
        constantObjects = null;
        constantObjectIndexes = null;
        tupleMappings = null;          
    }

    //
    //  GETTER  
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTProgramData GetData()
    {    
        // Builds a new data object and fills each field from the matching array getter, so every
        // table keeps in the data the same position its Add call returned.
        IlrSEQRTProgramData data = new IlrSEQRTProgramData();
        // Type names come from the index map that PutTypeName fills, not from the type cache. A
        // class that was only looked up through GetTypeName or GetTypeNameIndex is therefore left
        // out of this array.
        data.typeNames = GetTypeNames();
        data.intJumpTables = GetIntJumpTables();
        data.intBinaryJumpTables = GetIntBinaryJumpTables();
        data.intMinMaxBinaryJumpTables = GetIntMinMaxBinaryJumpTables();
        data.intEnumBinaryJumpTables = GetIntEnumBinaryJumpTables();
        data.longJumpTables = GetLongJumpTables();
        data.longBinaryJumpTables = GetLongBinaryJumpTables();
        data.longMinMaxBinaryJumpTables = GetLongMinMaxBinaryJumpTables();
        data.longEnumBinaryJumpTables = GetLongEnumBinaryJumpTables();
        data.floatJumpTables = GetFloatJumpTables();
        data.floatBinaryJumpTables = GetFloatBinaryJumpTables();
        data.floatMinMaxBinaryJumpTables = GetFloatMinMaxBinaryJumpTables();
        data.floatEnumBinaryJumpTables = GetFloatEnumBinaryJumpTables();
        data.doubleJumpTables = GetDoubleJumpTables();
        data.doubleBinaryJumpTables = GetDoubleBinaryJumpTables();
        data.doubleMinMaxBinaryJumpTables = GetDoubleMinMaxBinaryJumpTables();
        data.doubleEnumBinaryJumpTables = GetDoubleEnumBinaryJumpTables();
        data.uintJumpTables = GetUIntJumpTables();
        data.uintBinaryJumpTables = GetUIntBinaryJumpTables();
        data.uintMinMaxBinaryJumpTables = GetUIntMinMaxBinaryJumpTables();
        data.uintEnumBinaryJumpTables = GetUIntEnumBinaryJumpTables();
        data.ulongJumpTables = GetULongJumpTables();
        data.ulongBinaryJumpTables = GetULongBinaryJumpTables();
        data.ulongMinMaxBinaryJumpTables = GetULongMinMaxBinaryJumpTables();
        data.ulongEnumBinaryJumpTables = GetULongEnumBinaryJumpTables();
        data.decimalJumpTables = GetDecimalJumpTables();
        data.dateJumpTables = GetDateJumpTables();
        data.decimalBinaryJumpTables = GetDecimalBinaryJumpTables();
        data.decimalMinMaxBinaryJumpTables = GetDecimalMinMaxBinaryJumpTables();
        data.decimalEnumBinaryJumpTables = GetDecimalEnumBinaryJumpTables();
        // Each getter reads only its own list, so the order of these assignments does not change
        // their values; what matters is that they all come before the initialization call at the
        // end.
        data.dateBinaryJumpTables = GetDateBinaryJumpTables();
        data.dateMinMaxBinaryJumpTables = GetDateMinMaxBinaryJumpTables();
        data.dateEnumBinaryJumpTables = GetDateEnumBinaryJumpTables();
        data.objectHashJumpTables = GetObjectHashJumpTables();
        data.constantObjectHashJumpTables = GetConstantObjectHashJumpTables();
        // Constant objects land at the indexes that PutConstantObject handed out, because that
        // list only ever grows by appending.
        data.constantObjects = GetConstantObjects();
        data.tupleMappings = GetTupleMappings();
        // Runs only after every field above has been assigned, including the constant objects and
        // the constant-object hash tables, so whatever it reads from the data is already in place.
        // Moving it above those assignments would make it run against unset fields.
        data.InitializeConstantObjectHashJumpTables();
        return data;
    }
    
    /// <summary>
    /// Reports 0 while the list has never been created, which lets GetIntJumpTables and
    /// AddIntJumpTable work without null checks of their own. Each table kind below repeats this
    /// count, get, array and add pattern over its own list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetIntJumpTableCount() 
    {
        if (intJumpTables != null) 
        {
            return intJumpTables.Count;
        }
        return 0;
    }

    /// <summary>
    /// Casts the stored entry back to its table type. The index must be one that AddIntJumpTable
    /// returned: before the first add the list is null, and past the end ArrayList throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTIntJumpTable GetIntJumpTable(int index) 
    {
        return (IlrSEQRTIntJumpTable)intJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTIntJumpTable[] GetIntJumpTables() 
    {
        // The array is sized from the current count. After three AddIntJumpTable calls it has
        // three slots, and slot 1 holds the table that was returned as index 1.
        int count = GetIntJumpTableCount();
        IlrSEQRTIntJumpTable[] array = new IlrSEQRTIntJumpTable[count];
        // Returning here skips the list entirely. This matters because a count of 0 is also what a
        // list that was never created, and is still null, reports.
        if (count == 0) 
        {
            return array;
        }
        // C# checks the runtime array type on the cast from object[] to the table array type, so
        // ToArray must hand back an array of the table type; the typed array built above is passed
        // in as its target.
        return (IlrSEQRTIntJumpTable[]) (object[]) Collections.ToArray(intJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddIntJumpTable(int offset, int size) 
    {
        // Builds the table from the caller's offset and size, then numbers it by the count taken
        // before appending: the first call returns 0, the next returns 1, and so on. There is no
        // deduplication, so two calls with the same offset and size get two indexes.
        IlrSEQRTIntJumpTable table = new IlrSEQRTIntJumpTable(offset, size);
        int index = GetIntJumpTableCount();
        // The list is created on first use. The index was already read as 0 from the count of the
        // missing list, so the first table is still numbered 0 once it is appended.
        if (intJumpTables == null) 
        {  
            intJumpTables = new ArrayList();
        }
        Collections.Add(intJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetIntBinaryJumpTableCount() 
    {
        if (intBinaryJumpTables != null) 
        {
            return intBinaryJumpTables.Count;
        }
        return 0;
    }

    /// <summary>
    /// Only indexes returned by AddIntBinaryJumpTable are valid here. The cast holds because
    /// AddIntBinaryJumpTable is the only method that appends to this list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTIntBinaryJumpTable GetIntBinaryJumpTable(int index) 
    {
        return (IlrSEQRTIntBinaryJumpTable)intBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTIntBinaryJumpTable[] GetIntBinaryJumpTables() 
    {
        int count = GetIntBinaryJumpTableCount();
        IlrSEQRTIntBinaryJumpTable[] array = new IlrSEQRTIntBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTIntBinaryJumpTable[]) (object[]) Collections.ToArray(intBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddIntBinaryJumpTable(int size) 
    {
        // Binary tables are built from a size alone, with no offset, unlike the plain jump tables
        // above. They are numbered in their own sequence, so the first binary table is index 0
        // even if int jump tables already exist.
        IlrSEQRTIntBinaryJumpTable table = new IlrSEQRTIntBinaryJumpTable(size);
        int index = GetIntBinaryJumpTableCount();
        if (intBinaryJumpTables == null) 
        {  
            intBinaryJumpTables = new ArrayList();
        }
        Collections.Add(intBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetIntMinMaxBinaryJumpTableCount() 
    {
        if (intMinMaxBinaryJumpTables != null) 
        {
            return intMinMaxBinaryJumpTables.Count;
        }
        return 0;
    }

    /// <summary>
    /// Min-max tables sit in a list of their own, so their indexes do not share a range with the
    /// plain or binary int tables.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTIntMinMaxBinaryJumpTable GetIntMinMaxBinaryJumpTable(int index) 
    {
        return (IlrSEQRTIntMinMaxBinaryJumpTable)intMinMaxBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTIntMinMaxBinaryJumpTable[] GetIntMinMaxBinaryJumpTables() 
    {
        // A min-max array of length n holds exactly the tables returned as indexes 0 through n-1,
        // in that order.
        int count = GetIntMinMaxBinaryJumpTableCount();
        IlrSEQRTIntMinMaxBinaryJumpTable[] array = new IlrSEQRTIntMinMaxBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTIntMinMaxBinaryJumpTable[]) (object[]) Collections.ToArray(intMinMaxBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddIntMinMaxBinaryJumpTable(int size) 
    {
        // Only a size is passed. The table object is built before the list is checked or created,
        // so constructing it does not depend on the pool's state.
        IlrSEQRTIntMinMaxBinaryJumpTable table = new IlrSEQRTIntMinMaxBinaryJumpTable(size);
        int index = GetIntMinMaxBinaryJumpTableCount();
        if (intMinMaxBinaryJumpTables == null) 
        {  
            intMinMaxBinaryJumpTables = new ArrayList();
        }
        Collections.Add(intMinMaxBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetIntEnumBinaryJumpTableCount() 
    {
        if (intEnumBinaryJumpTables != null) 
        {
            return intEnumBinaryJumpTables.Count;
        }
        return 0;
    }

    /// <summary>
    /// Enum tables keep their own index range. An index from AddIntEnumBinaryJumpTable must not be
    /// used with the other int getters, because each getter reads a different list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTIntEnumBinaryJumpTable GetIntEnumBinaryJumpTable(int index) 
    {
        return (IlrSEQRTIntEnumBinaryJumpTable)intEnumBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTIntEnumBinaryJumpTable[] GetIntEnumBinaryJumpTables() 
    {
        int count = GetIntEnumBinaryJumpTableCount();
        IlrSEQRTIntEnumBinaryJumpTable[] array = new IlrSEQRTIntEnumBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTIntEnumBinaryJumpTable[]) (object[]) Collections.ToArray(intEnumBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddIntEnumBinaryJumpTable(int size) 
    {
        // Appends an enum table of the given size. A second call right after the first returns 1,
        // whatever size is passed.
        IlrSEQRTIntEnumBinaryJumpTable table = new IlrSEQRTIntEnumBinaryJumpTable(size);
        int index = GetIntEnumBinaryJumpTableCount();
        if (intEnumBinaryJumpTables == null) 
        {  
            intEnumBinaryJumpTables = new ArrayList();
        }
        Collections.Add(intEnumBinaryJumpTables, table);        
        return index;
    }
    
    /// <summary>
    /// The long tables mirror the int ones, with a separate list per kind, so int and long indexes
    /// are never interchangeable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetLongJumpTableCount() 
    {
        if (longJumpTables != null) 
        {
            return longJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTLongJumpTable GetLongJumpTable(int index) 
    {
        return (IlrSEQRTLongJumpTable)longJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTLongJumpTable[] GetLongJumpTables() 
    {
        int count = GetLongJumpTableCount();
        IlrSEQRTLongJumpTable[] array = new IlrSEQRTLongJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTLongJumpTable[]) (object[]) Collections.ToArray(longJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddLongJumpTable(long offset, int size) 
    {
        // The offset is a long and the size an int, matching the long table's constructor; the
        // returned index counts long jump tables only.
        IlrSEQRTLongJumpTable table = new IlrSEQRTLongJumpTable(offset, size);
        int index = GetLongJumpTableCount();
        if (longJumpTables == null) 
        {  
            longJumpTables = new ArrayList();
        }
        Collections.Add(longJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetLongBinaryJumpTableCount() 
    {
        if (longBinaryJumpTables != null) 
        {
            return longBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTLongBinaryJumpTable GetLongBinaryJumpTable(int index) 
    {
        return (IlrSEQRTLongBinaryJumpTable)longBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTLongBinaryJumpTable[] GetLongBinaryJumpTables() 
    {
        int count = GetLongBinaryJumpTableCount();
        IlrSEQRTLongBinaryJumpTable[] array = new IlrSEQRTLongBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTLongBinaryJumpTable[]) (object[]) Collections.ToArray(longBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddLongBinaryJumpTable(int size) 
    {
        // Like the int binary table, the long binary table takes only a size, and its index is
        // drawn from the count of the long binary list.
        IlrSEQRTLongBinaryJumpTable table = new IlrSEQRTLongBinaryJumpTable(size);
        int index = GetLongBinaryJumpTableCount();
        if (longBinaryJumpTables == null) 
        {  
            longBinaryJumpTables = new ArrayList();
        }
        Collections.Add(longBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetLongMinMaxBinaryJumpTableCount() 
    {
        if (longMinMaxBinaryJumpTables != null) 
        {
            return longMinMaxBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTLongMinMaxBinaryJumpTable GetLongMinMaxBinaryJumpTable(int index) 
    {
        return (IlrSEQRTLongMinMaxBinaryJumpTable)longMinMaxBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTLongMinMaxBinaryJumpTable[] GetLongMinMaxBinaryJumpTables() 
    {
        int count = GetLongMinMaxBinaryJumpTableCount();
        IlrSEQRTLongMinMaxBinaryJumpTable[] array = new IlrSEQRTLongMinMaxBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTLongMinMaxBinaryJumpTable[]) (object[]) Collections.ToArray(longMinMaxBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddLongMinMaxBinaryJumpTable(int size) 
    {
        // Creates a long min-max table of the given size and appends it. For example, with two
        // such tables already present the call returns 2.
        IlrSEQRTLongMinMaxBinaryJumpTable table = new IlrSEQRTLongMinMaxBinaryJumpTable(size);
        int index = GetLongMinMaxBinaryJumpTableCount();
        if (longMinMaxBinaryJumpTables == null) 
        {  
            longMinMaxBinaryJumpTables = new ArrayList();
        }
        Collections.Add(longMinMaxBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetLongEnumBinaryJumpTableCount() 
    {
        if (longEnumBinaryJumpTables != null) 
        {
            return longEnumBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTLongEnumBinaryJumpTable GetLongEnumBinaryJumpTable(int index) 
    {
        return (IlrSEQRTLongEnumBinaryJumpTable)longEnumBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTLongEnumBinaryJumpTable[] GetLongEnumBinaryJumpTables() 
    {
        int count = GetLongEnumBinaryJumpTableCount();
        IlrSEQRTLongEnumBinaryJumpTable[] array = new IlrSEQRTLongEnumBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTLongEnumBinaryJumpTable[]) (object[]) Collections.ToArray(longEnumBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddLongEnumBinaryJumpTable(int size) 
    {
        // Appends a long enum table; the index equals the number of long enum tables that existed
        // before the call.
        IlrSEQRTLongEnumBinaryJumpTable table = new IlrSEQRTLongEnumBinaryJumpTable(size);
        int index = GetLongEnumBinaryJumpTableCount();
        if (longEnumBinaryJumpTables == null) 
        {  
            longEnumBinaryJumpTables = new ArrayList();
        }
        Collections.Add(longEnumBinaryJumpTables, table);        
        return index;
    }
    
    /// <summary>
    /// Float tables follow the same layout, and their count, like every other count, stays 0 until
    /// the first matching Add creates the list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetFloatJumpTableCount() 
    {
        if (floatJumpTables != null) 
        {
            return floatJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTFloatJumpTable GetFloatJumpTable(int index) 
    {
        return (IlrSEQRTFloatJumpTable)floatJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTFloatJumpTable[] GetFloatJumpTables() 
    {
        int count = GetFloatJumpTableCount();
        IlrSEQRTFloatJumpTable[] array = new IlrSEQRTFloatJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTFloatJumpTable[]) (object[]) Collections.ToArray(floatJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddFloatJumpTable(float offset, int size) 
    {
        // The offset is typed float and passed straight to the table constructor; the returned
        // index counts float jump tables only, starting at 0.
        IlrSEQRTFloatJumpTable table = new IlrSEQRTFloatJumpTable(offset, size);
        int index = GetFloatJumpTableCount();
        if (floatJumpTables == null) 
        {  
            floatJumpTables = new ArrayList();
        }
        Collections.Add(floatJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetFloatBinaryJumpTableCount() 
    {
        if (floatBinaryJumpTables != null) 
        {
            return floatBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTFloatBinaryJumpTable GetFloatBinaryJumpTable(int index) 
    {
        return (IlrSEQRTFloatBinaryJumpTable)floatBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTFloatBinaryJumpTable[] GetFloatBinaryJumpTables() 
    {
        int count = GetFloatBinaryJumpTableCount();
        IlrSEQRTFloatBinaryJumpTable[] array = new IlrSEQRTFloatBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTFloatBinaryJumpTable[]) (object[]) Collections.ToArray(floatBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddFloatBinaryJumpTable(int size) 
    {
        // Float binary tables, like the other binary kinds, take only a size and are numbered from
        // 0 within their own list.
        IlrSEQRTFloatBinaryJumpTable table = new IlrSEQRTFloatBinaryJumpTable(size);
        int index = GetFloatBinaryJumpTableCount();
        if (floatBinaryJumpTables == null) 
        {  
            floatBinaryJumpTables = new ArrayList();
        }
        Collections.Add(floatBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetFloatMinMaxBinaryJumpTableCount() 
    {
        if (floatMinMaxBinaryJumpTables != null) 
        {
            return floatMinMaxBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTFloatMinMaxBinaryJumpTable GetFloatMinMaxBinaryJumpTable(int index) 
    {
        return (IlrSEQRTFloatMinMaxBinaryJumpTable)floatMinMaxBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTFloatMinMaxBinaryJumpTable[] GetFloatMinMaxBinaryJumpTables() 
    {
        int count = GetFloatMinMaxBinaryJumpTableCount();
        IlrSEQRTFloatMinMaxBinaryJumpTable[] array = new IlrSEQRTFloatMinMaxBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTFloatMinMaxBinaryJumpTable[]) (object[]) Collections.ToArray(floatMinMaxBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddFloatMinMaxBinaryJumpTable(int size) 
    {
        // Appends a float min-max table. The index is read before the add, so it points at the
        // table just added.
        IlrSEQRTFloatMinMaxBinaryJumpTable table = new IlrSEQRTFloatMinMaxBinaryJumpTable(size);
        int index = GetFloatMinMaxBinaryJumpTableCount();
        if (floatMinMaxBinaryJumpTables == null) 
        {  
            floatMinMaxBinaryJumpTables = new ArrayList();
        }
        Collections.Add(floatMinMaxBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetFloatEnumBinaryJumpTableCount() 
    {
        if (floatEnumBinaryJumpTables != null) 
        {
            return floatEnumBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTFloatEnumBinaryJumpTable GetFloatEnumBinaryJumpTable(int index) 
    {
        return (IlrSEQRTFloatEnumBinaryJumpTable)floatEnumBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTFloatEnumBinaryJumpTable[] GetFloatEnumBinaryJumpTables() 
    {
        int count = GetFloatEnumBinaryJumpTableCount();
        IlrSEQRTFloatEnumBinaryJumpTable[] array = new IlrSEQRTFloatEnumBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTFloatEnumBinaryJumpTable[]) (object[]) Collections.ToArray(floatEnumBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddFloatEnumBinaryJumpTable(int size) 
    {
        // Appends a float enum table whose index is the earlier count of that list.
        IlrSEQRTFloatEnumBinaryJumpTable table = new IlrSEQRTFloatEnumBinaryJumpTable(size);
        int index = GetFloatEnumBinaryJumpTableCount();
        if (floatEnumBinaryJumpTables == null) 
        {  
            floatEnumBinaryJumpTables = new ArrayList();
        }
        Collections.Add(floatEnumBinaryJumpTables, table);        
        return index;
    }
    
    /// <summary>
    /// Double tables get their own four lists, kept apart from the float ones even though both hold
    /// floating-point kinds.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDoubleJumpTableCount() 
    {
        if (doubleJumpTables != null) 
        {
            return doubleJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDoubleJumpTable GetDoubleJumpTable(int index) 
    {
        return (IlrSEQRTDoubleJumpTable)doubleJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDoubleJumpTable[] GetDoubleJumpTables() 
    {
        int count = GetDoubleJumpTableCount();
        IlrSEQRTDoubleJumpTable[] array = new IlrSEQRTDoubleJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDoubleJumpTable[]) (object[]) Collections.ToArray(doubleJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDoubleJumpTable(double offset, int size) 
    {
        // Takes a double offset and an int size; the table's index comes from the double jump
        // table list alone.
        IlrSEQRTDoubleJumpTable table = new IlrSEQRTDoubleJumpTable(offset, size);
        int index = GetDoubleJumpTableCount();
        if (doubleJumpTables == null) 
        {  
            doubleJumpTables = new ArrayList();
        }
        Collections.Add(doubleJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDoubleBinaryJumpTableCount() 
    {
        if (doubleBinaryJumpTables != null) 
        {
            return doubleBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDoubleBinaryJumpTable GetDoubleBinaryJumpTable(int index) 
    {
        return (IlrSEQRTDoubleBinaryJumpTable)doubleBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDoubleBinaryJumpTable[] GetDoubleBinaryJumpTables() 
    {
        int count = GetDoubleBinaryJumpTableCount();
        IlrSEQRTDoubleBinaryJumpTable[] array = new IlrSEQRTDoubleBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDoubleBinaryJumpTable[]) (object[]) Collections.ToArray(doubleBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDoubleBinaryJumpTable(int size) 
    {
        // Appends a double binary table sized by the argument. When no table of this kind exists
        // yet, the call creates the list and returns 0.
        IlrSEQRTDoubleBinaryJumpTable table = new IlrSEQRTDoubleBinaryJumpTable(size);
        int index = GetDoubleBinaryJumpTableCount();
        if (doubleBinaryJumpTables == null) 
        {  
            doubleBinaryJumpTables = new ArrayList();
        }
        Collections.Add(doubleBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDoubleMinMaxBinaryJumpTableCount() 
    {
        if (doubleMinMaxBinaryJumpTables != null) 
        {
            return doubleMinMaxBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDoubleMinMaxBinaryJumpTable GetDoubleMinMaxBinaryJumpTable(int index) 
    {
        return (IlrSEQRTDoubleMinMaxBinaryJumpTable)doubleMinMaxBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDoubleMinMaxBinaryJumpTable[] GetDoubleMinMaxBinaryJumpTables() 
    {
        int count = GetDoubleMinMaxBinaryJumpTableCount();
        IlrSEQRTDoubleMinMaxBinaryJumpTable[] array = new IlrSEQRTDoubleMinMaxBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDoubleMinMaxBinaryJumpTable[]) (object[]) Collections.ToArray(doubleMinMaxBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDoubleMinMaxBinaryJumpTable(int size) 
    {
        // Appends a double min-max table; calls that alternate with other kinds do not disturb
        // this list's numbering.
        IlrSEQRTDoubleMinMaxBinaryJumpTable table = new IlrSEQRTDoubleMinMaxBinaryJumpTable(size);
        int index = GetDoubleMinMaxBinaryJumpTableCount();
        if (doubleMinMaxBinaryJumpTables == null) 
        {  
            doubleMinMaxBinaryJumpTables = new ArrayList();
        }
        Collections.Add(doubleMinMaxBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDoubleEnumBinaryJumpTableCount() 
    {
        if (doubleEnumBinaryJumpTables != null) 
        {
            return doubleEnumBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDoubleEnumBinaryJumpTable GetDoubleEnumBinaryJumpTable(int index) 
    {
        return (IlrSEQRTDoubleEnumBinaryJumpTable)doubleEnumBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDoubleEnumBinaryJumpTable[] GetDoubleEnumBinaryJumpTables() 
    {
        int count = GetDoubleEnumBinaryJumpTableCount();
        IlrSEQRTDoubleEnumBinaryJumpTable[] array = new IlrSEQRTDoubleEnumBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDoubleEnumBinaryJumpTable[]) (object[]) Collections.ToArray(doubleEnumBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDoubleEnumBinaryJumpTable(int size) 
    {
        // Appends a double enum table, numbered by the double enum list's count before the add.
        IlrSEQRTDoubleEnumBinaryJumpTable table = new IlrSEQRTDoubleEnumBinaryJumpTable(size);
        int index = GetDoubleEnumBinaryJumpTableCount();
        if (doubleEnumBinaryJumpTables == null) 
        {  
            doubleEnumBinaryJumpTables = new ArrayList();
        }
        Collections.Add(doubleEnumBinaryJumpTables, table);        
        return index;
    }

    /// <summary>
    /// The unsigned kinds, uint here and ulong below, keep the same four-list layout, with unsigned
    /// offsets for the plain jump tables.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetUIntJumpTableCount() 
    {
        if (uintJumpTables != null) 
        {
            return uintJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntJumpTable GetUIntJumpTable(int index) 
    {
        return (IlrSEQRTUIntJumpTable)uintJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntJumpTable[] GetUIntJumpTables() 
    {
        int count = GetUIntJumpTableCount();
        IlrSEQRTUIntJumpTable[] array = new IlrSEQRTUIntJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTUIntJumpTable[]) (object[]) Collections.ToArray(uintJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddUIntJumpTable(uint offset, int size) 
    {
        // The offset is a uint while the size stays a signed int; the index counts uint jump
        // tables only.
        IlrSEQRTUIntJumpTable table = new IlrSEQRTUIntJumpTable(offset, size);
        int index = GetUIntJumpTableCount();
        if (uintJumpTables == null) 
        {  
            uintJumpTables = new ArrayList();
        }
        Collections.Add(uintJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetUIntBinaryJumpTableCount() 
    {
        if (uintBinaryJumpTables != null) 
        {
            return uintBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntBinaryJumpTable GetUIntBinaryJumpTable(int index) 
    {
        return (IlrSEQRTUIntBinaryJumpTable)uintBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntBinaryJumpTable[] GetUIntBinaryJumpTables() 
    {
        int count = GetUIntBinaryJumpTableCount();
        IlrSEQRTUIntBinaryJumpTable[] array = new IlrSEQRTUIntBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTUIntBinaryJumpTable[]) (object[]) Collections.ToArray(uintBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddUIntBinaryJumpTable(int size) 
    {
        // Appends a uint binary table of the given size; its index sequence is separate from the
        // signed int binary tables.
        IlrSEQRTUIntBinaryJumpTable table = new IlrSEQRTUIntBinaryJumpTable(size);
        int index = GetUIntBinaryJumpTableCount();
        if (uintBinaryJumpTables == null) 
        {  
            uintBinaryJumpTables = new ArrayList();
        }
        Collections.Add(uintBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetUIntMinMaxBinaryJumpTableCount() 
    {
        if (uintMinMaxBinaryJumpTables != null) 
        {
            return uintMinMaxBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntMinMaxBinaryJumpTable GetUIntMinMaxBinaryJumpTable(int index) 
    {
        return (IlrSEQRTUIntMinMaxBinaryJumpTable)uintMinMaxBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntMinMaxBinaryJumpTable[] GetUIntMinMaxBinaryJumpTables() 
    {
        int count = GetUIntMinMaxBinaryJumpTableCount();
        IlrSEQRTUIntMinMaxBinaryJumpTable[] array = new IlrSEQRTUIntMinMaxBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTUIntMinMaxBinaryJumpTable[]) (object[]) Collections.ToArray(uintMinMaxBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddUIntMinMaxBinaryJumpTable(int size) 
    {
        // Appends a uint min-max table, returning how many such tables existed before it.
        IlrSEQRTUIntMinMaxBinaryJumpTable table = new IlrSEQRTUIntMinMaxBinaryJumpTable(size);
        int index = GetUIntMinMaxBinaryJumpTableCount();
        if (uintMinMaxBinaryJumpTables == null) 
        {  
            uintMinMaxBinaryJumpTables = new ArrayList();
        }
        Collections.Add(uintMinMaxBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetUIntEnumBinaryJumpTableCount() 
    {
        if (uintEnumBinaryJumpTables != null) 
        {
            return uintEnumBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntEnumBinaryJumpTable GetUIntEnumBinaryJumpTable(int index) 
    {
        return (IlrSEQRTUIntEnumBinaryJumpTable)uintEnumBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntEnumBinaryJumpTable[] GetUIntEnumBinaryJumpTables() 
    {
        int count = GetUIntEnumBinaryJumpTableCount();
        IlrSEQRTUIntEnumBinaryJumpTable[] array = new IlrSEQRTUIntEnumBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTUIntEnumBinaryJumpTable[]) (object[]) Collections.ToArray(uintEnumBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddUIntEnumBinaryJumpTable(int size) 
    {
        // Appends a uint enum table; the first one in a pool gets index 0.
        IlrSEQRTUIntEnumBinaryJumpTable table = new IlrSEQRTUIntEnumBinaryJumpTable(size);
        int index = GetUIntEnumBinaryJumpTableCount();
        if (uintEnumBinaryJumpTables == null) 
        {  
            uintEnumBinaryJumpTables = new ArrayList();
        }
        Collections.Add(uintEnumBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetULongJumpTableCount() 
    {
        if (ulongJumpTables != null) 
        {
            return ulongJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongJumpTable GetULongJumpTable(int index) 
    {
        return (IlrSEQRTULongJumpTable)ulongJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongJumpTable[] GetULongJumpTables() 
    {
        int count = GetULongJumpTableCount();
        IlrSEQRTULongJumpTable[] array = new IlrSEQRTULongJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTULongJumpTable[]) (object[]) Collections.ToArray(ulongJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddULongJumpTable(ulong offset, int size) 
    {
        // Takes a ulong offset with an int size; the index sequence is separate from the uint and
        // long tables.
        IlrSEQRTULongJumpTable table = new IlrSEQRTULongJumpTable(offset, size);
        int index = GetULongJumpTableCount();
        if (ulongJumpTables == null) 
        {  
            ulongJumpTables = new ArrayList();
        }
        Collections.Add(ulongJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetULongBinaryJumpTableCount() 
    {
        if (ulongBinaryJumpTables != null) 
        {
            return ulongBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongBinaryJumpTable GetULongBinaryJumpTable(int index) 
    {
        return (IlrSEQRTULongBinaryJumpTable)ulongBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongBinaryJumpTable[] GetULongBinaryJumpTables() 
    {
        int count = GetULongBinaryJumpTableCount();
        IlrSEQRTULongBinaryJumpTable[] array = new IlrSEQRTULongBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTULongBinaryJumpTable[]) (object[]) Collections.ToArray(ulongBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddULongBinaryJumpTable(int size) 
    {
        // Appends a ulong binary table, numbered within the ulong binary list.
        IlrSEQRTULongBinaryJumpTable table = new IlrSEQRTULongBinaryJumpTable(size);
        int index = GetULongBinaryJumpTableCount();
        if (ulongBinaryJumpTables == null) 
        {  
            ulongBinaryJumpTables = new ArrayList();
        }
        Collections.Add(ulongBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetULongMinMaxBinaryJumpTableCount() 
    {
        if (ulongMinMaxBinaryJumpTables != null) 
        {
            return ulongMinMaxBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongMinMaxBinaryJumpTable GetULongMinMaxBinaryJumpTable(int index) 
    {
        return (IlrSEQRTULongMinMaxBinaryJumpTable)ulongMinMaxBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongMinMaxBinaryJumpTable[] GetULongMinMaxBinaryJumpTables() 
    {
        int count = GetULongMinMaxBinaryJumpTableCount();
        IlrSEQRTULongMinMaxBinaryJumpTable[] array = new IlrSEQRTULongMinMaxBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTULongMinMaxBinaryJumpTable[]) (object[]) Collections.ToArray(ulongMinMaxBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddULongMinMaxBinaryJumpTable(int size) 
    {
        // Appends a ulong min-max table; three earlier calls of this kind mean this one returns 3.
        IlrSEQRTULongMinMaxBinaryJumpTable table = new IlrSEQRTULongMinMaxBinaryJumpTable(size);
        int index = GetULongMinMaxBinaryJumpTableCount();
        if (ulongMinMaxBinaryJumpTables == null) 
        {  
            ulongMinMaxBinaryJumpTables = new ArrayList();
        }
        Collections.Add(ulongMinMaxBinaryJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetULongEnumBinaryJumpTableCount() 
    {
        if (ulongEnumBinaryJumpTables != null) 
        {
            return ulongEnumBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongEnumBinaryJumpTable GetULongEnumBinaryJumpTable(int index) 
    {
        return (IlrSEQRTULongEnumBinaryJumpTable)ulongEnumBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongEnumBinaryJumpTable[] GetULongEnumBinaryJumpTables() 
    {
        int count = GetULongEnumBinaryJumpTableCount();
        IlrSEQRTULongEnumBinaryJumpTable[] array = new IlrSEQRTULongEnumBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTULongEnumBinaryJumpTable[]) (object[]) Collections.ToArray(ulongEnumBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddULongEnumBinaryJumpTable(int size) 
    {
        // Appends a ulong enum table, numbered by that list's earlier count.
        IlrSEQRTULongEnumBinaryJumpTable table = new IlrSEQRTULongEnumBinaryJumpTable(size);
        int index = GetULongEnumBinaryJumpTableCount();
        if (ulongEnumBinaryJumpTables == null) 
        {  
            ulongEnumBinaryJumpTables = new ArrayList();
        }
        Collections.Add(ulongEnumBinaryJumpTables, table);        
        return index;
    }

    /// <summary>
    /// Decimal and date tables are interleaved in the code below, but each kind still owns a
    /// separate list and count.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDecimalJumpTableCount() 
    {
        if (decimalJumpTables != null) 
        {
            return decimalJumpTables.Count;
        }
        return 0;
    }

    /// <summary>
    /// Because date tables have their own list, a decimal table and a date table can both be index
    /// 0.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDateJumpTableCount() 
    {
        if (dateJumpTables != null) 
        {
            return dateJumpTables.Count;
        }
        return 0;
    }

    /// <summary>
    /// Only indexes from AddDecimalJumpTable are valid here; a date index would read the wrong
    /// list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalJumpTable GetDecimalJumpTable(int index) 
    {
        return (IlrSEQRTDecimalJumpTable)decimalJumpTables[index];
    }

    /// <summary>
    /// Returns the date jump table at an index from AddDateJumpTable, cast from the date list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateJumpTable GetDateJumpTable(int index) 
    {
        return (IlrSEQRTDateJumpTable)dateJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalJumpTable[] GetDecimalJumpTables() 
    {
        // Builds the decimal array from the decimal list only; date tables never appear in it.
        int count = GetDecimalJumpTableCount();
        IlrSEQRTDecimalJumpTable[] array = new IlrSEQRTDecimalJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDecimalJumpTable[]) (object[]) Collections.ToArray(decimalJumpTables, array);        
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateJumpTable[] GetDateJumpTables() 
    {
        // Same sizing rule for the date list: an empty pool yields a zero-length array, not null.
        int count = GetDateJumpTableCount();
        IlrSEQRTDateJumpTable[] array = new IlrSEQRTDateJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDateJumpTable[]) (object[]) Collections.ToArray(dateJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDecimalJumpTable(decimal offset, int size) 
    {
        // Takes a decimal offset and an int size and appends to the decimal list only.
        IlrSEQRTDecimalJumpTable table = new IlrSEQRTDecimalJumpTable(offset, size);
        int index = GetDecimalJumpTableCount();
        if (decimalJumpTables == null) 
        {  
            decimalJumpTables = new ArrayList();
        }
        Collections.Add(decimalJumpTables, table);        
        return index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDateJumpTable(System.DateTime offset, int size) 
    {
        // Takes a System.DateTime offset. Date jump tables get indexes from their own list, so
        // date and decimal calls made in any order each start at 0.
        IlrSEQRTDateJumpTable table = new IlrSEQRTDateJumpTable(offset, size);
        int index = GetDateJumpTableCount();
        if (dateJumpTables == null) 
        {  
            dateJumpTables = new ArrayList();
        }
        Collections.Add(dateJumpTables, table);        
        return index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDecimalBinaryJumpTableCount() 
    {
        if (decimalBinaryJumpTables != null) 
        {
            return decimalBinaryJumpTables.Count;
        }
        return 0;
    }

    /// <summary>
    /// Counts date binary tables; the list is null, and the count 0, until AddDateBinaryJumpTable
    /// runs.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDateBinaryJumpTableCount() 
    {
        if (dateBinaryJumpTables != null) 
        {
            return dateBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalBinaryJumpTable GetDecimalBinaryJumpTable(int index) 
    {
        return (IlrSEQRTDecimalBinaryJumpTable)decimalBinaryJumpTables[index];
    }

    /// <summary>
    /// Returns a date binary table by an index from AddDateBinaryJumpTable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateBinaryJumpTable GetDateBinaryJumpTable(int index) 
    {
        return (IlrSEQRTDateBinaryJumpTable)dateBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalBinaryJumpTable[] GetDecimalBinaryJumpTables() 
    {
        int count = GetDecimalBinaryJumpTableCount();
        IlrSEQRTDecimalBinaryJumpTable[] array = new IlrSEQRTDecimalBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDecimalBinaryJumpTable[]) (object[]) Collections.ToArray(decimalBinaryJumpTables, array);        
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateBinaryJumpTable[] GetDateBinaryJumpTables() 
    {
        int count = GetDateBinaryJumpTableCount();
        IlrSEQRTDateBinaryJumpTable[] array = new IlrSEQRTDateBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDateBinaryJumpTable[]) (object[]) Collections.ToArray(dateBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDecimalBinaryJumpTable(int size) 
    {
        // Appends a decimal binary table from a size alone.
        IlrSEQRTDecimalBinaryJumpTable table = new IlrSEQRTDecimalBinaryJumpTable(size);
        int index = GetDecimalBinaryJumpTableCount();
        if (decimalBinaryJumpTables == null) 
        {  
            decimalBinaryJumpTables = new ArrayList();
        }
        Collections.Add(decimalBinaryJumpTables, table);        
        return index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDateBinaryJumpTable(int size) 
    {
        // Appends a date binary table from a size alone, numbered separately from the decimal
        // binary tables.
        IlrSEQRTDateBinaryJumpTable table = new IlrSEQRTDateBinaryJumpTable(size);
        int index = GetDateBinaryJumpTableCount();
        if (dateBinaryJumpTables == null) 
        {  
            dateBinaryJumpTables = new ArrayList();
        }
        Collections.Add(dateBinaryJumpTables, table);        
        return index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDecimalMinMaxBinaryJumpTableCount() 
    {
        if (decimalMinMaxBinaryJumpTables != null) 
        {
            return decimalMinMaxBinaryJumpTables.Count;
        }
        return 0;
    }

    /// <summary>
    /// Counts date min-max tables in their own list, apart from the decimal min-max list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDateMinMaxBinaryJumpTableCount() 
    {
        if (dateMinMaxBinaryJumpTables != null) 
        {
            return dateMinMaxBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalMinMaxBinaryJumpTable GetDecimalMinMaxBinaryJumpTable(int index) 
    {
        return (IlrSEQRTDecimalMinMaxBinaryJumpTable)decimalMinMaxBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateMinMaxBinaryJumpTable GetDateMinMaxBinaryJumpTable(int index) 
    {
        return (IlrSEQRTDateMinMaxBinaryJumpTable)dateMinMaxBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalMinMaxBinaryJumpTable[] GetDecimalMinMaxBinaryJumpTables() 
    {
        int count = GetDecimalMinMaxBinaryJumpTableCount();
        IlrSEQRTDecimalMinMaxBinaryJumpTable[] array = new IlrSEQRTDecimalMinMaxBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDecimalMinMaxBinaryJumpTable[]) (object[]) Collections.ToArray(decimalMinMaxBinaryJumpTables, array);        
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateMinMaxBinaryJumpTable[] GetDateMinMaxBinaryJumpTables() 
    {
        int count = GetDateMinMaxBinaryJumpTableCount();
        IlrSEQRTDateMinMaxBinaryJumpTable[] array = new IlrSEQRTDateMinMaxBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDateMinMaxBinaryJumpTable[]) (object[]) Collections.ToArray(dateMinMaxBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDecimalMinMaxBinaryJumpTable(int size) 
    {
        // Appends a decimal min-max table and returns its position in the decimal min-max list.
        IlrSEQRTDecimalMinMaxBinaryJumpTable table = new IlrSEQRTDecimalMinMaxBinaryJumpTable(size);
        int index = GetDecimalMinMaxBinaryJumpTableCount();
        if (decimalMinMaxBinaryJumpTables == null) 
        {  
            decimalMinMaxBinaryJumpTables = new ArrayList();
        }
        Collections.Add(decimalMinMaxBinaryJumpTables, table);        
        return index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDateMinMaxBinaryJumpTable(int size) 
    {
        // Appends a date min-max table and returns its position in the date min-max list.
        IlrSEQRTDateMinMaxBinaryJumpTable table = new IlrSEQRTDateMinMaxBinaryJumpTable(size);
        int index = GetDateMinMaxBinaryJumpTableCount();
        if (dateMinMaxBinaryJumpTables == null) 
        {  
            dateMinMaxBinaryJumpTables = new ArrayList();
        }
        Collections.Add(dateMinMaxBinaryJumpTables, table);        
        return index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDecimalEnumBinaryJumpTableCount() 
    {
        if (decimalEnumBinaryJumpTables != null) 
        {
            return decimalEnumBinaryJumpTables.Count;
        }
        return 0;
    }

    /// <summary>
    /// Counts date enum tables; 0 before the first AddDateEnumBinaryJumpTable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetDateEnumBinaryJumpTableCount() 
    {
        if (dateEnumBinaryJumpTables != null) 
        {
            return dateEnumBinaryJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalEnumBinaryJumpTable GetDecimalEnumBinaryJumpTable(int index) 
    {
        return (IlrSEQRTDecimalEnumBinaryJumpTable)decimalEnumBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateEnumBinaryJumpTable GetDateEnumBinaryJumpTable(int index) 
    {
        return (IlrSEQRTDateEnumBinaryJumpTable)dateEnumBinaryJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalEnumBinaryJumpTable[] GetDecimalEnumBinaryJumpTables() 
    {
        int count = GetDecimalEnumBinaryJumpTableCount();
        IlrSEQRTDecimalEnumBinaryJumpTable[] array = new IlrSEQRTDecimalEnumBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDecimalEnumBinaryJumpTable[]) (object[]) Collections.ToArray(decimalEnumBinaryJumpTables, array);        
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateEnumBinaryJumpTable[] GetDateEnumBinaryJumpTables() 
    {
        int count = GetDateEnumBinaryJumpTableCount();
        IlrSEQRTDateEnumBinaryJumpTable[] array = new IlrSEQRTDateEnumBinaryJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTDateEnumBinaryJumpTable[]) (object[]) Collections.ToArray(dateEnumBinaryJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDecimalEnumBinaryJumpTable(int size) 
    {
        // Appends a decimal enum table; the index is the count before the add.
        IlrSEQRTDecimalEnumBinaryJumpTable table = new IlrSEQRTDecimalEnumBinaryJumpTable(size);
        int index = GetDecimalEnumBinaryJumpTableCount();
        if (decimalEnumBinaryJumpTables == null) 
        {  
            decimalEnumBinaryJumpTables = new ArrayList();
        }
        Collections.Add(decimalEnumBinaryJumpTables, table);        
        return index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddDateEnumBinaryJumpTable(int size) 
    {
        // Appends a date enum table; the index is the count before the add, within the date enum
        // list.
        IlrSEQRTDateEnumBinaryJumpTable table = new IlrSEQRTDateEnumBinaryJumpTable(size);
        int index = GetDateEnumBinaryJumpTableCount();
        if (dateEnumBinaryJumpTables == null) 
        {  
            dateEnumBinaryJumpTables = new ArrayList();
        }
        Collections.Add(dateEnumBinaryJumpTables, table);        
        return index;
    }
    
    /// <summary>
    /// Object hash jump tables and constant-object hash jump tables are held in two different lists
    /// with separate numbering.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetObjectHashJumpTableCount() 
    {
        if (objectHashJumpTables != null) 
        {
            return objectHashJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTObjectHashJumpTable GetObjectHashJumpTable(int index) 
    {
        return (IlrSEQRTObjectHashJumpTable)objectHashJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTObjectHashJumpTable[] GetObjectHashJumpTables() 
    {
        int count = GetObjectHashJumpTableCount();
        IlrSEQRTObjectHashJumpTable[] array = new IlrSEQRTObjectHashJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTObjectHashJumpTable[]) (object[]) Collections.ToArray(objectHashJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddObjectHashJumpTable(int size) 
    {
        // Creates an object hash table of the given size. Like every other table Add, it appends
        // without checking for an equal table.
        IlrSEQRTObjectHashJumpTable table = new IlrSEQRTObjectHashJumpTable(size);
        int index = GetObjectHashJumpTableCount();
        if (objectHashJumpTables == null) 
        {  
            objectHashJumpTables = new ArrayList();
        }
        Collections.Add(objectHashJumpTables, table);        
        return index;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetConstantObjectHashJumpTableCount() 
    {
        if (constantObjectHashJumpTables != null) 
        {
            return constantObjectHashJumpTables.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTConstantObjectHashJumpTable GetConstantObjectHashJumpTable(int index) 
    {
        return (IlrSEQRTConstantObjectHashJumpTable)constantObjectHashJumpTables[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTConstantObjectHashJumpTable[] GetConstantObjectHashJumpTables() 
    {
        int count = GetConstantObjectHashJumpTableCount();
        IlrSEQRTConstantObjectHashJumpTable[] array = new IlrSEQRTConstantObjectHashJumpTable[count];
        if (count == 0) 
        {
            return array;
        }
        return (IlrSEQRTConstantObjectHashJumpTable[]) (object[]) Collections.ToArray(constantObjectHashJumpTables, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AddConstantObjectHashJumpTable(int size) 
    {
        // Appends a constant-object hash table. GetData later hands these to the data object
        // before calling its constant-object initialization.
        IlrSEQRTConstantObjectHashJumpTable table = new IlrSEQRTConstantObjectHashJumpTable(size);
        int index = GetConstantObjectHashJumpTableCount();
        if (constantObjectHashJumpTables == null) 
        {  
            constantObjectHashJumpTables = new ArrayList();
        }
        Collections.Add(constantObjectHashJumpTables, table);        
        return index;
    }

    /// <summary>
    /// Counts distinct constant objects, since PutConstantObject appends only objects that are not
    /// already present.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetConstantObjectCount() 
    {
        if (constantObjects != null) 
        {
            return constantObjects.Count;
        }
        return 0;
    }

    /// <summary>
    /// Returns the object stored at an index from PutConstantObject; the list is null until the
    /// first put.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object GetConstantObject(int index) 
    {
        return constantObjects[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public object[] GetConstantObjects() 
    {
        int count = GetConstantObjectCount();
        object[] array = new object[count];
        if (count == 0) 
        {
            return array;
        }
        // The target is already an object[], so no further array cast is needed, unlike in the
        // typed table getters.
        return (object[]) Collections.ToArray(constantObjects, array);        
    }
    
    //
    //  PUTTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int PutConstantObject(object obj0) 
    {
        // Looks up an existing index first and appends only unseen objects. For example, putting
        // A, then B, then A again returns 0, 1 and 0, and the list keeps two entries.
        int? index = GetConstantObjectIndexWrapper(obj0);
        if (index == null) 
        {
            // The list and its reverse index map are created together, so the wrapper's null check
            // on the map also covers the list.
            if (constantObjects == null) 
            {
                constantObjects = new ArrayList();
                constantObjectIndexes = new Hashtable();
            }
            // The new index is the list count taken before appending, which keeps each object's
            // list position equal to its value in the map.
            int result = constantObjects.Count;
            Collections.Add(constantObjects, obj0);
            // The map is a default Hashtable, so later puts match on the object's Equals and
            // GetHashCode. Two distinct but equal objects therefore share one index.
            Collections.Put(constantObjectIndexes, obj0, result);
            return result;
        }
        // The cast cannot fail here, because the null case was handled above.
        return (int) index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetConstantObjectIndex(object obj0) 
    {
        // Read-only counterpart of PutConstantObject: it returns the stored index or -1 and never
        // adds the object.
        int? result = GetConstantObjectIndexWrapper(obj0);
        if (result != null) 
        {
            return (int) result;
        }
        return -1;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int? GetConstantObjectIndexWrapper(object obj0) 
    {
        // Before the first put the map is null, so every lookup reports the object as absent.
        if (constantObjectIndexes != null) 
        {
            // The map stores boxed ints. A boxed int unboxes directly to int?, and a null result
            // stays null, which callers read as absent.
            return (int?) Collections.Get(constantObjectIndexes, obj0);
        }
        return null;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTTypeName GetTypeName(IlrReflectClass type) 
    {
        // Caches one IlrSEQRTTypeName per reflected class, so repeated requests for the same class
        // return the same object. Reusing that object lets lookups in typeNameIndexes find the key
        // PutTypeName stored, whatever equality IlrSEQRTTypeName defines.
        IlrSEQRTTypeName typeName = null;
        // The first call creates the cache and inserts directly, skipping a lookup that could only
        // miss.
        if (typeTypeNames == null) 
        {
            typeTypeNames = new Hashtable();
            typeName = new IlrSEQRTTypeName(type);
            Collections.Put(typeTypeNames, type, typeName);
        } 
        else 
        {
            // On a miss the method creates and caches a new name, so it returns a non-null name
            // for any class it is asked about.
            typeName = (IlrSEQRTTypeName) Collections.Get(typeTypeNames, type);
            if (typeName == null) 
            {
                typeName = new IlrSEQRTTypeName(type);
                Collections.Put(typeTypeNames, type, typeName);
            }
        }
        return typeName;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetTypeNameIndex(IlrReflectClass type) 
    {
        // Even this query goes through GetTypeName, so asking for the index of an unseen class
        // still adds the class to the type cache, though not to the index map; the result is then
        // -1.
        IlrSEQRTTypeName typeName = GetTypeName(type);
        return GetTypeNameIndex(typeName);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetTypeNameIndex(IlrSEQRTTypeName typeName) 
    {
        // A null name and an empty map both give -1, the same value as a name that was never put.
        if (typeName != null && typeNameIndexes != null) 
        {
            int? result = (int?) Collections.Get(typeNameIndexes, typeName);
            if (result != null) 
            {
                return (int) result;
            }
        }
        return -1;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int PutTypeName(IlrReflectClass type) 
    {
        IlrSEQRTTypeName typeName = GetTypeName(type);
        return PutTypeName(typeName);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int PutTypeName(IlrSEQRTTypeName typeName) 
    {
        // Numbering follows first insertion: putting names for classes X, then Y, then X again
        // returns 0, 1 and 0.
        int index = GetTypeNameIndex(typeName);
        if (index == -1) 
        {
            if (typeNameIndexes == null) 
            {
                typeNameIndexes = new Hashtable();
            }
            // Taking the count before the put keeps indexes dense from 0, which GetTypeNames
            // relies on to place each name in its slot.
            index = typeNameIndexes.Count;
            Collections.Put(typeNameIndexes, typeName, index);
        }
        return index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetTupleMappingCount() 
    {
        // Counts distinct mappings, since PutTupleMapping appends only when no equivalent mapping
        // is stored yet.
        if (tupleMappings != null) 
        {
            return tupleMappings.Count;
        }
        return 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int[] GetTupleMapping(int index) 
    {
        // Casts the stored entry back to int[]; valid indexes are those that PutTupleMapping
        // returned.
        return (int[]) tupleMappings[index];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int[][] GetTupleMappings() 
    {
        int count = GetTupleMappingCount();
        int[][] array = new int[count][];
        if (count == 0) 
        {
            return array;
        }
        // int[][] is an array of int[] references, so the cast through object[] is checked like
        // the table arrays, and ToArray must hand back an int[][].
        return (int[][]) (object[]) Collections.ToArray(tupleMappings, array);        
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int PutTupleMapping(int[] mapping) 
    {
        // Deduplicates by equivalence rather than by hashing. The scan compares the new mapping
        // against every stored one, so each put takes time linear in the number of distinct
        // mappings.
        int index = GetEquivalentTupleMappingIndex(mapping);
        if (index == -1) 
        {
            if (tupleMappings == null) 
            {
                tupleMappings = new ArrayList();
            }
            // A new mapping takes the next index. With mappings 0 and 1 stored and no match, this
            // one becomes 2.
            index = tupleMappings.Count;
            Collections.Add(tupleMappings, mapping);
        }
        return index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetEquivalentTupleMappingIndex(int[] mapping) 
    {
        // Returns the first stored mapping that IlrSEQMapTuple.IsMappingEquivalentTo accepts,
        // searching from index 0; the result is -1 when none matches or nothing was ever put.
        if (tupleMappings != null) 
        {
            int count = tupleMappings.Count;
            for (int index = 0; index < count; index ++) 
            {
                int[] other = (int[]) tupleMappings[index];
                // The stored mapping is passed first and the new one second. If the test is not
                // symmetric, swapping them could change which index is found.
                if (IlrSEQMapTuple.IsMappingEquivalentTo(other, mapping)) 
                {
                    return index;
                }
            }
        }
        return -1;
    }
    
    //
    //  GETTER
    //

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTTypeName[] GetTypeNames() 
    {
        // A pool with no names put yet gives an empty array rather than null.
        if (typeNameIndexes == null) 
        {
            return (new IlrSEQRTTypeName[0]);
        }
        int count = typeNameIndexes.Count;
        IlrSEQRTTypeName[] array = new IlrSEQRTTypeName[count];
        // Hashtable key order is arbitrary, so each name is placed by its stored index. Because
        // indexes run from 0 to count minus 1 with no gaps or removals, every slot is filled:
        // names put as X=0 and Y=1 end up at array[0] and array[1], whatever order the keys come
        // in.
        foreach (IlrSEQRTTypeName key in typeNameIndexes.Keys) 
        {
            // Every key was stored by PutTypeName together with its index, so each key's lookup
            // finds that index and the write lands inside the array.
            int index = GetTypeNameIndex(key);
            array[index] = key;
        }
	    return array;
    }
    
    
    //
    //  PRIVATE INSTANCE VARIABLES    
    //
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Hashtable typeTypeNames;

    /// <summary>
    /// Maps each IlrSEQRTTypeName that was put to its dense index; its keys are exactly what
    /// GetTypeNames returns.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Hashtable typeNameIndexes;

    /// <summary>
    /// Each table list holds table objects in append order, so an entry's position equals the index
    /// its Add call returned; the list stays null until that first Add.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList intJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList intBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList intMinMaxBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList intEnumBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList longJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList longBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList longMinMaxBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList longEnumBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList floatJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList floatBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList floatMinMaxBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList floatEnumBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList doubleJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList doubleBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList doubleMinMaxBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList doubleEnumBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList uintJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList uintBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList uintMinMaxBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList uintEnumBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList ulongJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList ulongBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList ulongMinMaxBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]    
    private ArrayList ulongEnumBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList decimalJumpTables;

    /// <summary>
    /// Date jump tables are kept apart from decimal ones, which gives each kind its own numbering.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList dateJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList decimalBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList dateBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList decimalMinMaxBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList dateMinMaxBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList decimalEnumBinaryJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList dateEnumBinaryJumpTables;

    /// <summary>
    /// Object hash tables, numbered separately from the constant-object hash tables in the next
    /// field.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList objectHashJumpTables;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList constantObjectHashJumpTables;

    /// <summary>
    /// Distinct constant objects in insertion order; a position here matches the value stored for
    /// the object in constantObjectIndexes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList constantObjects;

    /// <summary>
    /// Reverse map from each constant object to its position in constantObjects, created at the
    /// same time as that list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Hashtable constantObjectIndexes;

    /// <summary>
    /// Distinct tuple mappings in insertion order; duplicates are detected by a linear equivalence
    /// scan, not by hashing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArrayList tupleMappings;
    
    
}

}
