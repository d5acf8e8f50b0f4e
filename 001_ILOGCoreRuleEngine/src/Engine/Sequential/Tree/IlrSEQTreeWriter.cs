/*
 * Renders a sequential execution tree as indented text on a TextWriter. The class is both the tree
 * visitor and the statement visitor, so Println hands a node to its Accept, and Accept calls back
 * the Visit overload for that node's kind. Each Visit writes its header at the current margin,
 * raises the margin around nested subtrees, lowers it afterwards, and closes at the header's
 * margin. The margin is the one piece of state shared across the whole recursive print, so every
 * IncrMargin needs a matching DecrMargin. Tests and types inside headers are written inline by the
 * Print overloads, with no newline.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>A tree writer.</summary>

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQTreeWriter : IlrSEQTreeVisitor, IlrSEQStatementVisitor
    {

        /// <summary>
        /// Every Print and Visit method writes to this one writer. The constructor sets it and
        /// nothing replaces it. The class never flushes or closes it, so the caller keeps
        /// ownership.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.IO.TextWriter writer;
        /// <summary>
        /// This is the indentation depth in levels, not characters. PrintMargin turns each level
        /// into two spaces, so a depth of 3 gives six spaces before a header.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int margin;

        /// <summary>Constructs a tree writer of the specified output.</summary>
        /// <param name="writer">The output of this writer</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTreeWriter(System.IO.TextWriter writer)
        {
            this.writer = writer;
            // Starting at zero makes the outermost node print flush left.
            this.margin = 0;
        }

        /// <summary>Prints the specified whole tree on the output.</summary>
        /// <param name="tree">The printed whole tree</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Println(IlrSEQTree tree)
        {
            // Accept calls back the Visit overload for the node's runtime class. This is how each
            // nested subtree is printed at whatever margin is current at that moment.
            tree.Accept(this);
        }

        /// <summary>Prints the specified statement on the output.</summary>
        /// <param name="statement">The printed statement</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Println(IlrSEQStatement statement)
        {
            // Statements use the same double dispatch. This writer also implements the statement
            // visitor, so rule blocks end up in the rule-then and rule-else Visit methods at the
            // end of the class.
            statement.Accept(this);
        }

        /// <summary>Prints the specified type on the output.</summary>
        /// <param name="type">The printed type</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Print(IlrReflectClass type)
        {
            // The type is printed through its model element name, not through the reflect class's
            // ToString.
            string name = ((IlrModelElement) type).GetName();
            this.writer.Write(name);
        }

        /// <summary>Prints the specified test on the output.</summary>
        /// <param name="test">The printed test</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Print(IlrRtTest test)
        {
            // Only binary tests get a readable form; any other test prints the placeholder
            // "<test>" and nothing else.
            if (test is IlrRtBinaryTest)
            {
                IlrRtBinaryTest bTest = (IlrRtBinaryTest) test;
                IlrBinaryTester tester = bTest.tester;
                int kind = tester.GetKind();
                // The left operand shows the bound variable's name when it is a variable binding.
                // Any other operand prints as "<value>".
                if (bTest.first is IlrVariableBinding)
                {
                    IlrVariableBinding binding = (IlrVariableBinding) bTest.first;
                    string name = binding.name;
                    this.writer.Write(name);
                }
                else
                {
                    this.writer.Write("<value>");
                }
                // The interval check must come before the constant check, because it returns early
                // with the bracketed range form. Both bounds are cast to constant values, and the
                // casts throw InvalidCastException if either bound is some other kind of value.
                if (bTest.second is IlrRtIntervalValue)
                {
                    IlrRtIntervalValue range = (IlrRtIntervalValue) bTest.second;
                    IlrRtConstantValue leftVal = (IlrRtConstantValue) range.GetLeftValue();
                    IlrRtConstantValue rightVal = (IlrRtConstantValue) range.GetRightValue();
                    // Kind 8 prints " in ", and every other kind prints " !in ". For example, a
                    // binding x with kind 8 and bounds 1 and 5 prints "x in [1..5]".
                    switch (kind)
                    {
                        case 8:
                            this.writer.Write(" in ");
                            break;
                        default:
                            this.writer.Write(" !in ");
                            break;
                    }
                    this.writer.Write("[");
                    this.writer.Write(leftVal.GetValue());
                    this.writer.Write("..");
                    this.writer.Write(rightVal.GetValue());
                    this.writer.Write("]");
                    return;
                }
                if (bTest.second is IlrRtConstantValue)
                {
                    IlrRtConstantValue iVal = (IlrRtConstantValue) bTest.second;
                    // Kinds 2 through 7 each map to one of the six comparison operators below, and
                    // any other kind falls back to " <binary> ". For example, a binding age with
                    // kind 5 and constant 18 prints "age >= 18".
                    switch (kind)
                    {
                        case 2:
                            this.writer.Write(" == ");
                            break;
                        case 3:
                            this.writer.Write(" != ");
                            break;
                        case 4:
                            this.writer.Write(" > ");
                            break;
                        case 5:
                            this.writer.Write(" >= ");
                            break;
                        case 6:
                            this.writer.Write(" < ");
                            break;
                        case 7:
                            this.writer.Write(" <= ");
                            break;
                        default:
                            this.writer.Write(" <binary> ");
                            break;
                    }
                    this.writer.Write(iVal.GetValue());
                    return;
                }
                // When the second operand is neither an interval nor a constant, the left side is
                // followed by " <binary> ?" and no right-hand value.
                this.writer.Write(" <binary> ?");
                return;
            }
            this.writer.Write("<test>");
        }

        /// <summary>Increments the margin of this writer.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void IncrMargin()
        {
            // Each call must be paired with a later DecrMargin, or every line printed afterwards
            // stays one level too deep.
            this.margin = this.margin + 1;
        }

        /// <summary>Decrements the margin of this writer.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DecrMargin()
        {
            // Nothing stops the margin going below zero. If it does, PrintMargin's loop runs zero
            // times and lines print flush left.
            this.margin = this.margin - 1;
        }

        /// <summary>Prints at the specified margin.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintMargin()
        {
            // This writes only the indentation and no newline, so callers write the header text
            // right after it on the same line.
            for (int i = 0; i < this.margin; ++i)
            {
                this.writer.Write("  ");
            }
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQMemoryForeach)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryForeach tree)
        {
            // The header is "memory-foreach(index,memory) {", with the memory written through
            // TextWriter.Write(object), which prints its ToString text. The body goes one level
            // deeper, and the closing brace returns to the header's margin.
            int index = tree.GetIndex();
            IlrSEQMemory memory = tree.GetMemory();
            IlrSEQTree body = tree.GetBody();
            PrintMargin();
            this.writer.Write("memory-foreach(");
            this.writer.Write(index);
            this.writer.Write(',');
            this.writer.Write(memory);
            this.writer.WriteLine(") {");
            // The margin is raised only around the body, which lines the closing brace up with the
            // header.
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQMemoryAdd)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryAdd tree)
        {
            // This is a leaf node printed as a single line, "memory-add(index,memory)", with no
            // braces or nested block.
            int index = tree.GetIndex();
            IlrSEQMemory memory = tree.GetMemory();
            PrintMargin();
            this.writer.Write("memory-add(");
            this.writer.Write(index);
            this.writer.Write(',');
            this.writer.Write(memory);
            this.writer.WriteLine(')');
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQStoreForeach)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQStoreForeach tree)
        {
            int index = tree.GetIndex();
            // The type name is read through the model element name, the same way
            // Print(IlrReflectClass) does, and is then written directly.
            IlrReflectClass type = tree.GetType();
            string typeName = ((IlrModelElement) type).GetName();
            IlrSEQTree body = tree.GetBody();
            PrintMargin();
            this.writer.Write("store-foreach(");
            this.writer.Write(index);
            this.writer.Write(',');
            this.writer.Write(typeName);
            this.writer.WriteLine(") {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQLoadValue)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLoadValue tree)
        {
            // This is a leaf line, "load-value(index,value)"; the runtime value appears as its
            // ToString text.
            int index = tree.GetIndex();
            IlrRtValue value = tree.GetValue();
            PrintMargin();
            this.writer.Write("load-value(");
            this.writer.Write(index);
            this.writer.Write(',');
            this.writer.Write(value);
            this.writer.WriteLine(')');
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQValueForeach)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueForeach tree)
        {
            // This has the same brace-and-body layout as memory-foreach, with the collection value
            // in the header in place of the memory.
            int index = tree.GetIndex();
            IlrRtValue collection = tree.GetCollection();
            IlrSEQTree body = tree.GetBody();
            PrintMargin();
            this.writer.Write("value-foreach(");
            this.writer.Write(index);
            this.writer.Write(',');
            this.writer.Write(collection);
            this.writer.WriteLine(") {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQStoreCollect)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQStoreCollect tree)
        {
            // Collect nodes print the body block and then "} actions {". Each collector follows as
            // a "case(collector):" line at the header's margin, with its action tree one level
            // deeper. With no collectors, "} actions {" is followed directly by the closing brace.
            int index = tree.GetIndex();
            IlrReflectClass type = tree.GetType();
            IlrSEQTree body = tree.GetBody();
            int count = tree.GetCollectorCount();
            PrintMargin();
            this.writer.Write("store-collect(");
            this.writer.Write(index);
            this.writer.Write(',');
            Print(type);
            this.writer.WriteLine(") {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("} actions {");
            for (int i = 0; i < count; ++i)
            {
                IlrSEQCollector coll = tree.GetCollector(i);
                IlrSEQTree cTree = coll.GetActionTree();
                PrintMargin();
                // The collector text comes from string concatenation, so it uses the collector's
                // ToString. A null collector would print as "case():".
                this.writer.WriteLine("case(" + coll + "):");
                IncrMargin();
                Println(cTree);
                DecrMargin();
            }
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQMemoryCollect)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryCollect tree)
        {
            // This has the same layout as store-collect, except that the header shows the memory's
            // text instead of a type name.
            int index = tree.GetIndex();
            IlrSEQMemory memory = tree.GetMemory();
            IlrSEQTree body = tree.GetBody();
            int count = tree.GetCollectorCount();
            PrintMargin();
            this.writer.Write("memory-collect(");
            this.writer.Write(index);
            this.writer.Write(',');
            this.writer.Write(memory);
            this.writer.WriteLine(") {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("} actions {");
            for (int i = 0; i < count; ++i)
            {
                IlrSEQCollector coll = tree.GetCollector(i);
                IlrSEQTree cTree = coll.GetActionTree();
                PrintMargin();
                this.writer.WriteLine("case(" + coll + "):");
                IncrMargin();
                Println(cTree);
                DecrMargin();
            }
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQValueCollect)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueCollect tree)
        {
            // The single flag only changes the header keyword, "value-collect-1" versus
            // "value-collect-N". The body and the actions layout are the same as for the other
            // collect nodes.
            bool single = tree.IsSingle();
            int index = tree.GetIndex();
            IlrRtValue collection = tree.GetCollection();
            IlrSEQTree body = tree.GetBody();
            int count = tree.GetCollectorCount();
            PrintMargin();
            if (single)
            {
                this.writer.Write("value-collect-1(");
            }
            else
            {
                this.writer.Write("value-collect-N(");
            }
            this.writer.Write(index);
            this.writer.Write(',');
            this.writer.Write(collection);
            this.writer.WriteLine(") {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("} actions {");
            for (int i = 0; i < count; ++i)
            {
                IlrSEQCollector coll = tree.GetCollector(i);
                IlrSEQTree cTree = coll.GetActionTree();
                PrintMargin();
                this.writer.WriteLine("case(" + coll + "):");
                IncrMargin();
                Println(cTree);
                DecrMargin();
            }
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQCollectorAdd)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCollectorAdd tree)
        {
            // This is a leaf line naming the collector that receives the current match.
            IlrSEQCollector collector = tree.GetCollector();
            PrintMargin();
            this.writer.Write("collector-add(");
            this.writer.Write(collector);
            this.writer.WriteLine(')');
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQStoreFind)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQStoreFind tree)
        {
            // Find nodes print the body block and then a single "} action {" block holding one
            // action tree. Collect nodes, by contrast, list one case per collector.
            int index = tree.GetIndex();
            IlrReflectClass type = tree.GetType();
            IlrSEQTree body = tree.GetBody();
            IlrSEQTree actionTree = tree.GetActionTree();
            PrintMargin();
            this.writer.Write("store-find(");
            this.writer.Write(index);
            this.writer.Write(',');
            Print(type);
            this.writer.WriteLine(") {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("} action {");
            IncrMargin();
            Println(actionTree);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQMemoryFind)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryFind tree)
        {
            // This has the same body-then-action layout as store-find, with the memory's text in
            // the header.
            int index = tree.GetIndex();
            IlrSEQMemory memory = tree.GetMemory();
            IlrSEQTree body = tree.GetBody();
            IlrSEQTree actionTree = tree.GetActionTree();
            PrintMargin();
            this.writer.Write("memory-find(");
            this.writer.Write(index);
            this.writer.Write(',');
            this.writer.Write(memory);
            this.writer.WriteLine(") {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("} action {");
            IncrMargin();
            Println(actionTree);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQValueFind)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueFind tree)
        {
            // This has the same body-then-action layout as store-find, with the collection value's
            // text in the header.
            int index = tree.GetIndex();
            IlrRtValue collection = tree.GetCollection();
            IlrSEQTree body = tree.GetBody();
            IlrSEQTree actionTree = tree.GetActionTree();
            PrintMargin();
            this.writer.Write("value-find(");
            this.writer.Write(index);
            this.writer.Write(',');
            this.writer.Write(collection);
            this.writer.WriteLine(") {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("} action {");
            IncrMargin();
            Println(actionTree);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQFound)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQFound tree)
        {
            // This is a leaf line showing the find register's text.
            IlrSEQFindRegister register = tree.GetRegister();
            PrintMargin();
            this.writer.Write("found(");
            this.writer.Write(register);
            this.writer.WriteLine(')');
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQIfFound)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfFound tree)
        {
            // Conditional nodes print no brace on the header line and no closing brace, so nesting
            // shows only through indentation. A null true tree prints a lone ";" one level deeper.
            // The "else" line and the indented false tree appear only when the false tree is
            // non-null.
            IlrSEQFindRegister register = tree.GetRegister();
            IlrSEQTree tTree = tree.GetTrueTree();
            IlrSEQTree fTree = tree.GetFalseTree();
            PrintMargin();
            this.writer.Write("if-found(");
            this.writer.Write(register);
            this.writer.WriteLine(')');
            IncrMargin();
            if (tTree == null)
            {
                PrintMargin();
                this.writer.WriteLine(";");
            }
            else
            {
                Println(tTree);
            }
            DecrMargin();
            if (fTree != null)
            {
                PrintMargin();
                this.writer.WriteLine("else");
                IncrMargin();
                Println(fTree);
                DecrMargin();
            }
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQIfNull)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfNull tree)
        {
            // This has the same conditional layout as if-found, but the header line carries no
            // operand.
            IlrSEQTree tTree = tree.GetTrueTree();
            IlrSEQTree fTree = tree.GetFalseTree();
            PrintMargin();
            this.writer.WriteLine("if-null");
            IncrMargin();
            if (tTree == null)
            {
                PrintMargin();
                this.writer.WriteLine(";");
            }
            else
            {
                Println(tTree);
            }
            DecrMargin();
            if (fTree != null)
            {
                PrintMargin();
                this.writer.WriteLine("else");
                IncrMargin();
                Println(fTree);
                DecrMargin();
            }
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQIfTest)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfTest tree)
        {
            // The header is "if (" followed by the test rendered by Print(IlrRtTest), then ")".
            // For example, "if (age >= 18)" is followed by the indented true branch.
            IlrRtTest test = tree.GetTest();
            IlrSEQTree tTree = tree.GetTrueTree();
            IlrSEQTree fTree = tree.GetFalseTree();
            PrintMargin();
            this.writer.Write("if (");
            Print(test);
            this.writer.WriteLine(")");
            IncrMargin();
            if (tTree == null)
            {
                PrintMargin();
                this.writer.WriteLine(";");
            }
            else
            {
                Println(tTree);
            }
            DecrMargin();
            if (fTree != null)
            {
                PrintMargin();
                this.writer.WriteLine("else");
                IncrMargin();
                Println(fTree);
                DecrMargin();
            }
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQDisjTests)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQDisjTests tree)
        {
            // Entries are reached through an iterator rather than by index. Next must be called at
            // the end of each pass, or HasEntry keeps returning true and the loop never ends.
            IlrSEQDisjTests.Iterator it = tree.GetIterator();
            IlrSEQTree fTree = tree.GetFalseTree();
            PrintMargin();
            this.writer.WriteLine("disjoint {");
            while (it.HasEntry())
            {
                IlrSEQDisjTests.Entry entry = it.GetEntry();
                IlrRtTest test = entry.GetTest();
                IlrSEQTree tTree = entry.GetTrueTree();
                PrintMargin();
                this.writer.Write("case(");
                Print(test);
                this.writer.WriteLine("):");
                IncrMargin();
                // An entry with no true tree still prints its case line, followed by an indented
                // ";", so every test stays visible.
                if (tTree == null)
                {
                    PrintMargin();
                    this.writer.WriteLine(";");
                }
                else
                {
                    Println(tTree);
                }
                DecrMargin();
                it.Next();
            }
            // When the false tree is present, it prints as an "otherwise:" case after all entries,
            // still inside the disjoint braces.
            if (fTree != null)
            {
                PrintMargin();
                this.writer.WriteLine("otherwise:");
                IncrMargin();
                Println(fTree);
                DecrMargin();
            }
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQIfType)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfType tree)
        {
            // The header is built by concatenation, so index 2 and type Foo print "if (2 isA
            // Foo)". The branches follow the usual conditional layout.
            int index = tree.GetIndex();
            IlrReflectClass type = tree.GetType();
            IlrSEQTree tTree = tree.GetTrueTree();
            IlrSEQTree fTree = tree.GetFalseTree();
            PrintMargin();
            this.writer.Write("if (" + index + " isA ");
            Print(type);
            this.writer.WriteLine(")");
            IncrMargin();
            if (tTree == null)
            {
                PrintMargin();
                this.writer.WriteLine(";");
            }
            else
            {
                Println(tTree);
            }
            DecrMargin();
            if (fTree != null)
            {
                PrintMargin();
                this.writer.WriteLine("else");
                IncrMargin();
                Println(fTree);
                DecrMargin();
            }
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQDisjTypes)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQDisjTypes tree)
        {
            // This has the same layout as disjoint tests, but entries are read by position up to
            // the entry count and each case shows a type name. The header carries the index, for
            // example "disjoint (2) {".
            int index = tree.GetIndex();
            int count = tree.GetEntryCount();
            IlrSEQTree fTree = tree.GetFalseTree();
            PrintMargin();
            this.writer.WriteLine("disjoint (" + index + ") {");
            for (int i = 0; i < count; ++i)
            {
                IlrSEQDisjTypes.Entry entry = tree.GetEntry(i);
                IlrReflectClass type = entry.GetType();
                IlrSEQTree tTree = entry.GetTrueTree();
                PrintMargin();
                this.writer.Write("case(");
                Print(type);
                this.writer.WriteLine("):");
                IncrMargin();
                if (tTree == null)
                {
                    PrintMargin();
                    this.writer.WriteLine(";");
                }
                else
                {
                    Println(tTree);
                }
                DecrMargin();
            }
            if (fTree != null)
            {
                PrintMargin();
                this.writer.WriteLine("otherwise:");
                IncrMargin();
                Println(fTree);
                DecrMargin();
            }
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQAction)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQAction tree)
        {
            // No margin or wrapper is printed here. The statement's own Visit method writes its
            // single line at the current margin.
            IlrSEQStatement statement = tree.GetStatement();
            Println(statement);
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQMapTuple)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMapTuple tree)
        {
            // Mapping entries are written comma-separated, with no comma after the last one. A
            // mapping of {2,0,1} prints "map-tuple (2,0,1) {", and an empty mapping prints
            // "map-tuple () {".
            int[] mapping = tree.GetMapping();
            int count = mapping.Length;
            IlrSEQTree body = tree.GetBody();
            PrintMargin();
            this.writer.Write("map-tuple (");
            for (int i = 0; i < count; ++i)
            {
                this.writer.Write(mapping[i]);
                if (i != count - 1)
                {
                    this.writer.Write(",");
                }
            }
            this.writer.WriteLine(") {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQCall)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCall tree)
        {
            // The cast selects the tree overload of Println, so the sub-routine is printed in full
            // inside "call { }" at each call, not referred to by name.
            IlrSEQSubRoutine subRoutine = tree.GetSubRoutine();
            PrintMargin();
            this.writer.WriteLine("call {");
            IncrMargin();
            Println((IlrSEQTree) subRoutine);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQSubRoutine)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQSubRoutine tree)
        {
            IlrSEQTree body = tree.GetBody();
            PrintMargin();
            this.writer.WriteLine("sub-routine {");
            IncrMargin();
            Println(body);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQSeq)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQSeq tree)
        {
            // A sequence prints no header, braces or indentation of its own. Its children appear
            // one after another at the current margin, so the grouping is not visible in the
            // output.
            int count = tree.GetTreeCount();
            for (int i = 0; i < count; ++i)
            {
                IlrSEQTree sub = tree.GetTree(i);
                Println(sub);
            }
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQRand)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQRand tree)
        {
            // Unlike a plain sequence, these children are wrapped in "random { }" and indented one
            // level, in their stored order.
            int count = tree.GetTreeCount();
            PrintMargin();
            this.writer.WriteLine("random {");
            IncrMargin();
            for (int i = 0; i < count; ++i)
            {
                IlrSEQTree sub = tree.GetTree(i);
                Println(sub);
            }
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }

        /// <seealso cref="IlrSEQTreeVisitor.Visit(IlrSEQUnif)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQUnif tree)
        {
            // Both subtrees print in order, first then second, one level deeper inside "unif { }".
            IlrSEQTree first = tree.GetFirstTree();
            IlrSEQTree second = tree.GetSecondTree();
            PrintMargin();
            this.writer.WriteLine("unif {");
            IncrMargin();
            Println(first);
            Println(second);
            DecrMargin();
            PrintMargin();
            this.writer.WriteLine("}");
        }


        /// <seealso cref="IlrSEQStatementVisitor.Visit(IlrSEQRuleThenBlock)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQRuleThenBlock statement)
        {
            // Only the rule's name is shown, as a one-line "{rule-then(name)}" block at the
            // current margin.
            RuleBase action = statement.GetRule();
            string ruleName = action.GetName();
            PrintMargin();
            this.writer.WriteLine("{rule-then(" + ruleName + ")}");
        }

        /// <seealso cref="IlrSEQStatementVisitor.Visit(IlrSEQRuleElseBlock)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQRuleElseBlock statement)
        {
            // This is the else-side counterpart, printed as "{rule-else(name)}" with the rule's
            // name.
            RuleBase action = statement.GetRule();
            string ruleName = action.GetName();
            PrintMargin();
            this.writer.WriteLine("{rule-else(" + ruleName + ")}");
        }
    }

}
