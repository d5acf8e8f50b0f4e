/*
 * Writes a class factory out as indented source text. The public Print(factory, margin, writer)
 * stores the target writer in a field and walks the class: the header, then enum constants,
 * fields, static initializers, constructors, methods and properties. Fields, constructors, methods
 * and properties are printed through this object's Visit overloads, and those overloads write to
 * the stored writer. Indentation, types, expressions, statements, locals and modifiers are all
 * handled by a single statement writer that keeps the current margin. Because the Visit methods
 * use the stored writer, they produce output only while a Print(factory, ...) call is in progress.
 */
using System.IO;

using ILOG.CoreRuleEngine.Jit.Lang;    

namespace ILOG.CoreRuleEngine.Jit
{
    public class SolbevanJITClassWriter : SolbevanJITFactoryVisitor
    {   
        /// <summary>
        /// Owns all margin state and does the actual printing of types, expressions, statements,
        /// locals and modifiers. Every margin and print method below forwards to it.
        /// </summary>
        private SolbevanJITStatWriter statWriter;
        /// <summary>
        /// The writer used by the private printing helpers and the Visit overloads. Print(factory,
        /// margin, writer) sets it for the length of one class print and puts the previous value
        /// back afterwards. Outside such a call it is null.
        /// </summary>
        private TextWriter writer;

        /// <summary>
        /// Creates a writer whose statement writer gets a null custom code writer.
        /// </summary>
        public SolbevanJITClassWriter()
            : this(null)
        {
        }

        /// <summary>
        /// The optional custom code writer is handed to the statement writer, which does the
        /// detailed printing. No output writer is bound until a class is printed.
        /// </summary>
        public SolbevanJITClassWriter(SolbevanJITCustomCodeWriter codeWriter) : base()
        {
            this.statWriter = new SolbevanJITStatWriter(codeWriter);
            this.writer = null;
        }

        /// <summary>
        /// Called before every member body is printed, so the statement writer starts fresh for
        /// each constructor, method and accessor body.
        /// </summary>
        public void ClearStatWriter()
        {
            statWriter.Clear();
        }

        /// <summary>
        /// The margin methods that follow forward to the statement writer, so the class writer and
        /// the statement writer always share one indentation level.
        /// </summary>
        public int GetMargin()
        {
            return statWriter.GetMargin();
        }

        public void SetMargin(int margin)
        {
            statWriter.SetMargin(margin);
        }

        public void IncrMargin()
        {
            statWriter.IncrMargin();
        }

        public void DecrMargin()
        {
            statWriter.DecrMargin();
        }

        public void PrintMargin(TextWriter writer)
        {
            statWriter.PrintMargin(writer);
        }

        public int GetMarginWidth()
        {
            return statWriter.GetMarginWidth();
        }

        public void SetMarginWidth(int width)
        {
            statWriter.SetMarginWidth(width);
        }

        public void Print(SolbevanJITType type, TextWriter writer)
        {
            statWriter.Print(type, writer);
        }

        public void Print(SolbevanJITExpr expression, TextWriter writer)
        {
            statWriter.Print(expression, writer);
        }

        public void Print(SolbevanJITStat statement, int margin, TextWriter writer)
        {
            statWriter.Print(statement, margin, writer);
        }

        public void Print(SolbevanJITStat statement, TextWriter writer)
        {
            statWriter.Print(statement, writer);
        }

        public void PrintBlock(SolbevanJITStat statement, int margin, TextWriter writer)
        {
            statWriter.PrintBlock(statement, margin, writer);
        }

        public void PrintBlock(SolbevanJITStat statement, TextWriter writer)
        {
            statWriter.PrintBlock(statement, writer);
        }

        public void Print(SolbevanJITLocal local, TextWriter writer)
        {
            statWriter.Print(local, writer);
        }

        public void PrintModifiers(int modifiers, TextWriter writer)
        {
            statWriter.PrintModifiers(modifiers, writer);
        }

        /// <summary>
        /// Sets the margin first and then binds the target writer. The previous writer is restored
        /// in finally, so a nested or failing print leaves the outer binding in place. The margin
        /// is not restored, and the closing brace is written at the margin passed in.
        /// </summary>
        public void Print(SolbevanJITClassFactory factory, int margin, TextWriter writer)
        {
            TextWriter old = this.writer;
            this.writer = writer;
            SetMargin(margin);
            try
            {
                Print(factory);
            }
            finally
            {
                this.writer = old;
            }
        }

        /// <summary>
        /// Prints at whatever margin is current, for example the margin left by an earlier print.
        /// </summary>
        public void Print(SolbevanJITClassFactory factory, TextWriter writer)
        {
            int margin = GetMargin();
            Print(factory, margin, writer);
        }

        /// <summary>
        /// These private overloads fix the target to the bound writer field, so the header and
        /// member code can print without passing a writer along.
        /// </summary>
        private void PrintMargin()
        {
            PrintMargin(writer);
        }

        private void Print(SolbevanJITType type)
        {
            Print(type, writer);
        }

        private void Print(SolbevanJITExpr expression)
        {
            Print(expression, writer);
        }

        private void PrintBlock(SolbevanJITStat statement)
        {
            PrintBlock(statement, writer);
        }

        private void Print(SolbevanJITLocal local)
        {
            Print(local, writer);
        }

        private void PrintModifiers(int modifiers)
        {
            PrintModifiers(modifiers, writer);
        }

        /// Fields should be printed before methods and constructors which may use a field with inline initializer.
        private void Print(SolbevanJITClassFactory factory)
        {    
            // Reads everything the header needs up front. When kind is 10 the header uses the
            // interface keyword, with @ in front for annotations, and the superclass is ignored.
            // Any other kind uses enum or class followed by an optional " : superclass".
            int mods = factory.GetModifiers();
            string name = factory.GetSimpleName();
            int kind = factory.GetKind();
            int interfaceCount = factory.GetSuperInterfaceCount();
            PrintMargin();
            PrintModifiers(mods);

            if (kind == 10)
            {
                if (factory.IsAnnotation())
                {
                    writer.Write("@");
                }
                writer.Write("interface ");
                writer.Write(name);
            }
            else
            {
                SolbevanJITType superClass = factory.GetSuperClass();

                if (factory.IsEnum())
                {
                    writer.Write("enum ");
                }
                else
                {
                    writer.Write("class ");
                }

                writer.Write(name);

                if (superClass != null)
                {
                    writer.Write(" : ");
                    Print(superClass);
                }
            }

            // print clauses
            if (interfaceCount != 0)
            {
                // The separator depends on whether a base list has already been started. For
                // example, a class Foo with base Bar and interfaces I1 and I2 prints "class Foo :
                // Bar, I1,I2". Without a base it prints "class Foo : I1,I2". When kind is 10 the
                // separator is always " : ".
                writer.Write((kind != 10 && factory.GetSuperClass() != null) ? ", " : " : ");
                for (int i = 0; i < interfaceCount; ++i )
                {
                    SolbevanJITType itf = factory.GetSuperInterfaceAt(i);
                    Print(itf);
                    if (i != interfaceCount - 1)
                    {
                        writer.Write(",");
                    }
                }
            } // print clauses
            writer.WriteLine();
            PrintMargin();
            writer.WriteLine("{");

            // Members are printed one level deeper. The finally block lowers the margin again even
            // when a member print throws, so the closing brace lines up with the header.
            IncrMargin();
            try
            {
                // The order matters: enum constants come first, and Visit(SolbevanJITFieldFactory)
                // then skips them. After that come plain fields, static initializers,
                // constructors, methods and properties, as the Visit callbacks deliver them.
                PrintEnumFields(factory);
                factory.VisitFields(this);
                PrintClinit(factory);
                factory.VisitConstructors(this);
                factory.VisitMethods(this);
                factory.VisitProperties(this);
            }
            finally
            {
                DecrMargin();
            }
            PrintMargin();
            writer.WriteLine("}");
        }

        /// <summary>
        /// Puts each enum constant on its own line at the current margin. Every constant except the
        /// last ends with a comma. For example, three constants A(1,2), B and C give "A(1,2),",
        /// "B," and then "C".
        /// </summary>
        private void PrintEnumFields(SolbevanJITClassFactory factory)
        {
            int enumCount = factory.GetEnumFieldCount();
            for (int i = 0; i < enumCount; ++i)
            {
                SolbevanJITEnumFieldFactory enumField = factory.GetEnumFieldAt(i);
                PrintMargin();
                PrintField(enumField);
                PrintArguments(enumField);
                if (i == enumCount-1)
                {
                    writer.WriteLine();
                }
                else
                {
                    writer.WriteLine(",");
                }
            }
        }

        /// <summary>
        /// Prints nothing when there are no class initialisers. The margin is raised for the body
        /// and restored in finally.
        /// </summary>
        private void PrintClinit(SolbevanJITClassFactory classFactory)
        {
            // Prints nothing when the count is zero. Otherwise the initializers are printed one
            // level deeper than the members, and each one is printed as a block inside a single
            // static { } wrapper.
            if (classFactory.GetClassInitializerCount() > 0)
            {
                IncrMargin();
                try
                {
                    writer.WriteLine("static {");
                    PrintMargin();

                    {
                        int i = 0;
                        // The count is read again on every pass rather than cached.
                        while (i < classFactory.GetClassInitializerCount())
                        {
                            SolbevanJITStat initializer = classFactory.GetClassInitializerAt(i);
                            PrintBlock(initializer);
                            i++;
                        }
                    }
                    writer.WriteLine("}");
                }
                finally
                {
                    DecrMargin();
                }
            }
        }

        /// <summary>
        /// Writes modifiers, type and name with no terminator. Callers add what follows: ";" for
        /// plain fields, and arguments plus "," or a newline for enum constants.
        /// </summary>
        private void PrintField(SolbevanJITFieldFactory factory)
        {
            int modifiers = factory.GetModifiers();
            SolbevanJITType type = factory.GetType();
            string name = factory.GetName();
            PrintModifiers(modifiers);
            Print(type);
            writer.Write(" ");
            writer.Write(name);
        }

        /// <summary>
        /// With no arguments nothing is written, not even "()". For example, two arguments x and y
        /// give "(x,y)".
        /// </summary>
        private void PrintArguments(SolbevanJITEnumFieldFactory factory)
        {
            int argCount = factory.GetArgumentCount();
            if (argCount > 0)
            {
                writer.Write("(");
                for (int i = 0; i < argCount; ++i)
                {
                    SolbevanJITExpr argument = factory.GetArgumentAt(i);
                    Print(argument);
                    if (i != argCount - 1)
                    {
                        writer.Write(",");
                    }
                }
                writer.Write(")");
            }
        }

        /// <summary>
        /// The parentheses are always written, so a function with no parameters prints "()".
        /// Parameters are separated by "," with no space.
        /// </summary>
        private void PrintParameters(SolbevanJITFunctionFactory function)
        {
            int paramCount = function.GetParameterCount();
            writer.Write("(");
            for (int i = 0; i < paramCount; ++i)
            {
                SolbevanJITLocal param = function.GetParameterAt(i);
                Print(param);
                if (i != paramCount - 1)
                {
                    writer.Write(",");
                }
            }
            writer.Write(")");
        }

        /// <summary>
        /// In spite of its name, first becomes true after " throws " is written, so the keyword
        /// appears only once. Each type is followed by a space. An empty array writes nothing, and
        /// two types E1 and E2 give " throws E1 E2 ".
        /// </summary>
        private void PrintThrowsClause(SolbevanJITFunctionFactory function)
        {
            bool first = false;
            SolbevanJITType[] exceptionTypes = function.GetExceptionType();
            int pos = 0;
            while (pos < exceptionTypes.Length)
            {
                SolbevanJITType exType = exceptionTypes[pos++];
                if (first == false)
                {
                    writer.Write(" throws ");
                    first = true;
                }
                Print(exType);
                writer.Write(" ");
            }
        }

        /// <summary>
        /// Index parameters are written as "[a,b]" after the property name. Nothing is written when
        /// there are none.
        /// </summary>
        private void PrintIndexParameters(SolbevanJITPropertyFactory property)
        {
            int indexCount = property.GetIndexParameterCount();
            if (indexCount != 0)
            {
                writer.Write("[");
                for (int i = 0; i < indexCount; ++i)
                {
                    SolbevanJITLocal index = property.GetIndexParameterAt(i);
                    Print(index);
                    if (i != indexCount - 1)
                    {
                        writer.Write(",");
                    }
                }
                writer.Write("]");
            }
        }

        /// <summary>
        /// Class factories are printed only through Print(factory, ...) and never through the
        /// visitor. Reaching this overload throws.
        /// </summary>
        public virtual void Visit(SolbevanJITClassFactory factory)
        {
            throw new ILOG.J2CsMapping.RuntimeException();
        }

        /// <summary>
        /// Enum constants are skipped here because PrintEnumFields has already printed them before
        /// the visitor runs.
        /// </summary>
        public virtual void Visit(SolbevanJITFieldFactory factory)
        {
            if (!factory.IsEnumConstant())
            {
                PrintMargin();
                PrintField(factory);
                writer.WriteLine(";");
            }
        }

        /// <summary>
        /// The constructor is named after its declaring type's simple name. It has no return type,
        /// and its body is printed as a block after the statement writer is cleared.
        /// </summary>
        public virtual void Visit(SolbevanJITConstructorFactory factory)
        {
            SolbevanJITType type = factory.GetDeclaringType();
            int mods = factory.GetModifiers();
            string name = type.GetSimpleName();
            SolbevanJITStat body = factory.GetBody();
            PrintMargin();
            PrintModifiers(mods);
            writer.Write(name);
            PrintParameters(factory);
            PrintThrowsClause(factory);
            writer.WriteLine();
            ClearStatWriter();
            PrintBlock(body);
        }

        /// <summary>
        /// When the declaring type's kind is 10, only the signature is written and it ends with
        /// ";". Otherwise the body is printed as a block. Type parameters come after the modifiers
        /// and before the return type, for example "&lt;T,U&gt;".
        /// </summary>
        public virtual void Visit(SolbevanJITMethodFactory factory)
        {
            SolbevanJITType type = factory.GetDeclaringType();
            int kind = type.GetKind();
            int mods = factory.GetModifiers();
            SolbevanJITType retType = factory.GetReturnType();
            string name = factory.GetName();

            PrintMargin();
            PrintModifiers(mods);
            PrintTypeParameters(factory);
            Print(retType);

            writer.Write(" ");
            writer.Write(name);
            PrintParameters(factory);
            PrintThrowsClause(factory);
            if (kind == 10)
            {
                writer.WriteLine(";");
            }
            else
            {
                SolbevanJITStat body = factory.GetBody();
                writer.WriteLine();
                ClearStatWriter();
                PrintBlock(body);
            }
        }

        /// <summary>
        /// Prints nothing when the method declares no type parameters. Otherwise the names are
        /// separated by "," with no space.
        /// </summary>
        private void PrintTypeParameters(SolbevanJITMethodFactory factory)
        {
            int declaredTypeParameterCount = factory.GetDeclaredTypeParameterCount();
            if (declaredTypeParameterCount > 0)
            {
                writer.Write('<');
                for (int i = 0; i < declaredTypeParameterCount; i++)
                {
                    SolbevanJITType typeParameter = factory.GetDeclaredTypeParameterAt(i);
                    Print(typeParameter);
                    if (i != declaredTypeParameterCount - 1)
                    {
                        writer.Write(',');
                    }
                }
                writer.Write('>');
            }
        }

        /// <summary>
        /// Writes the property signature and then a braced accessor section one level deeper. A
        /// null getter or setter is left out. When the declaring type's kind is 10, each accessor
        /// that is present prints as "get;" or "set;" instead of a body. The margin is restored in
        /// finally.
        /// </summary>
        public virtual void Visit(SolbevanJITPropertyFactory factory)
        {
            SolbevanJITType type = factory.GetDeclaringType();
            int kind = type.GetKind();
            int mods = factory.GetModifiers();
            SolbevanJITType retType = factory.GetType();
            string name = factory.GetName();
            PrintMargin();
            PrintModifiers(mods);
            Print(retType);
            writer.Write(" ");
            writer.Write(name);
            PrintIndexParameters(factory);
            writer.WriteLine(" {");
            IncrMargin();
            try
            {
                SolbevanJITMethodFactory getter = factory.GetGetMethodFactory();
                SolbevanJITMethodFactory setter = factory.GetSetMethodFactory();
                if (getter != null)
                {
                    PrintMargin();
                    writer.Write("get");
                    if (kind == 10)
                    {
                        writer.WriteLine(";");
                    }
                    else
                    {
                        SolbevanJITStat body = getter.GetBody();
                        writer.WriteLine();
                        ClearStatWriter();
                        PrintBlock(body);
                    }
                }
                if (setter != null)
                {
                    PrintMargin();
                    writer.Write("set");
                    if (kind == 10)
                    {
                        writer.WriteLine(";");
                    }
                    else
                    {
                        SolbevanJITStat body = setter.GetBody();
                        writer.WriteLine();
                        ClearStatWriter();
                        PrintBlock(body);
                    }
                }
            }
            finally
            {
                DecrMargin();
            }
            PrintMargin();
            writer.WriteLine("}");
        }
    }
}
