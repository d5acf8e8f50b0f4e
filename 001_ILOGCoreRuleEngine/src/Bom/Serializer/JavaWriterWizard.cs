/*
 * Writes an object model out as Java-like declaration text, starting from Write: included models,
 * model properties, then the default package and, recursively, its sorted enums, classes and
 * nested packages. Each model element is handled by an Inspect overload that builds output through
 * the chainable Print, Println and Indent helpers. Those helpers share indentLevel and
 * needsIndent: a newline only marks that indentation is owed, and the next print writes it. Other
 * shared state carries across calls: pendingPackage delays a package clause until that package's
 * first written type, and expectedType is set just before a domain is visited so values of that
 * type are written without a cast.
 */
using System;
using System.Collections;
using System.IO;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.XML.Sax;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Util;

namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	/// <summary>
	/// A JavaWriterWizard writes IlrObjectModel into a text stream.
	/// </summary>
	internal class JavaWriterWizard : IlrVisitor, Tokens
	{
		internal String header;
		
		internal TextWriter stream;
		
		internal IlrObjectModel objectModel;
		
		internal IlrSelector selector;
		
		/// <summary>
		/// Classes already written; used to report a class that is reached twice.
		/// </summary>
		internal ISet seen;
		
		/// <summary>
		/// Indent width in spaces; each IncrIndent step adds 4, so IncrIndent(2) gives 8 more
		/// spaces.
		/// </summary>
		internal int indentLevel = 0;
		
		/// <summary>
		/// Set by every Println so the next Print, Space or Println writes the current indent
		/// first.
		/// </summary>
		internal bool needsIndent = false;
		
		/// <summary>
		/// Package whose clause has not been written yet; WritePackageClause writes it and clears
		/// it.
		/// </summary>
		internal IlrBomPackage pendingPackage = null;
		
		/// <summary>
		/// Number of package clauses handled so far, counting a default package that was written
		/// without a clause.
		/// </summary>
		internal int packageCount = 0;
		
		/// <summary>
		/// When true, classes with a native class are left out (see ShouldOmit).
		/// </summary>
		internal bool compactMode;
		
		/// <summary>
		/// Type that WriteValue compares against each value's type; a value of another type gets a
		/// cast prefix.
		/// </summary>
		internal IlrType expectedType = null;
		
		internal JavaWriterWizard(String header, IlrObjectModel objectModel, TextWriter w, IlrSelector selector, bool compactMode)
		{
			this.seen = new HashedSet();
			this.header = header;
			this.stream = w;
			this.objectModel = objectModel;
			this.compactMode = compactMode;
			this.selector = selector;
		}
		
		internal virtual JavaWriterWizard IncrIndent()
		{
			indentLevel += 4;
			return this;
		}
		
		internal virtual JavaWriterWizard IncrIndent(int n)
		{
			indentLevel += (4 * n);
			return this;
		}
		
		internal virtual JavaWriterWizard DecrIndent()
		{
			indentLevel -= 4;
			return this;
		}
		
		internal virtual JavaWriterWizard DecrIndent(int n)
		{
			indentLevel -= (4 * n);
			return this;
		}
		
		internal virtual JavaWriterWizard Space()
		{
			if (needsIndent)
				Indent();
			stream.Write(" ");
			return this;
		}
		
		internal virtual JavaWriterWizard Println()
		{
			stream.WriteLine();
			needsIndent = true;
			return this;
		}
		
		internal virtual JavaWriterWizard Println(System.String str)
		{
			if (needsIndent)
				Indent();
			stream.WriteLine(str);
			needsIndent = true;
			return this;
		}
		
		internal virtual JavaWriterWizard Println(char c)
		{
			if (needsIndent)
				Indent();
			stream.WriteLine(c);
			needsIndent = true;
			return this;
		}
		
		internal virtual JavaWriterWizard Print(System.String str)
		{
			if (needsIndent)
				Indent();
			stream.Write(str);
			return this;
		}
		
		internal virtual JavaWriterWizard Printsp(System.String str)
		{
			Print(str);
			return Space();
		}
		
		internal virtual JavaWriterWizard Print(int i)
		{
			if (needsIndent)
				Indent();
			stream.Write(i);
			return this;
		}
		
		internal virtual JavaWriterWizard PrintClassname(System.String str)
		{
			// An '@' goes before the name only when the token dictionary has an entry for it and
			// IsType rejects that entry.
			System.String val = Tokens_Constants.Dictionary.Get(str);
			if (val != null && !Tokens_Constants.Dictionary.IsType(val))
				Print('@');
			Print(str);
			return this;
		}
		
		internal virtual JavaWriterWizard PrintIdentifier(System.String str)
		{
			// A name that passes IsNativeIdentifier is printed bare, with '@' when the dictionary
			// knows it. Any other name is written as a quoted string literal.
			if (IlrNativeBinding.IsNativeIdentifier(str))
			{
				System.String val = Tokens_Constants.Dictionary.Get(str);
				if (val != null)
					Print('@');
				Print(str);
			}
			else
			{
				PrintStringLiteral(str);
			}
			return this;
		}
		
		internal virtual JavaWriterWizard Print(char c)
		{
			if (needsIndent)
				Indent();
			stream.Write(c);
			return this;
		}
		
		internal virtual JavaWriterWizard Printsp(char c)
		{
			return Print(c).Space();
		}
		
		/// <summary>
		/// Wraps the text in double quotes and escapes quote, backslash, newline, carriage return
		/// and tab. A null string yields "" and other characters pass through unchanged. For
		/// example, a"b becomes "a\"b".
		/// </summary>
		internal virtual JavaWriterWizard PrintStringLiteral(System.String str)
		{
			Print('"');
			if (str != null)
			{
				for (int i = 0; i < str.Length; i++)
				{
					char c = str[i];
					switch (c)
					{
						
						case '\"' : 
							Print('\\').Print('\"');
							continue;
						
						case '\n' : 
							Print('\\').Print('n');
							continue;
						
						case '\r' : 
							Print('\\').Print('r');
							continue;
						
						case '\t' : 
							Print('\\').Print('t');
							continue;
						
						// Vertical tab and form feed leave the switch and reach the plain Print(c)
						// below, so they are written as they are.
						case (char) (0x0b) : 
						case '\f' : 
							break;
						
						case '\\' : 
							Print('\\').Print('\\');
							continue;
						}
					Print(c);
				}
			}
			Print('"');
			return this;
		}
		
		/// <summary>
		/// Writes indentLevel spaces directly to the stream, bypassing Print, and clears the owed
		/// indent.
		/// </summary>
		internal virtual JavaWriterWizard Indent()
		{
			for (int i = 0; i < indentLevel; i++)
				stream.Write(" ");
			needsIndent = false;
			return this;
		}
		
		/// <summary>
		/// Unlike Println, this ends the line and indents right away.
		/// </summary>
		internal virtual JavaWriterWizard Indentln()
		{
			stream.WriteLine();
			Indent();
			needsIndent = false;
			return this;
		}
		
		internal bool IsSeen(IlrModelElement elt)
		{
			// Membership check on seen; elements are added through See.
			return Collections.Contains(elt, (IExtendedCollection) seen);
		}
		
		internal void  See(IlrModelElement elt)
		{
			((IExtendedCollection) seen).Add(elt);
		}
		
		/// <summary>
		/// Call order sets the layout: include lines, model properties, then the package tree,
		/// followed by a final newline and a flush.
		/// </summary>
		internal void  Write()
		{
			WriteIncludes(objectModel);
			WriteProperties(objectModel);
			Visit(objectModel.GetDefaultPackage());
			Println();
			stream.Flush();
		}
		
		internal bool AcceptsEnum(IlrEnum enumeration)
		{
			return selector.IsAccepted(enumeration);
		}
		
		internal bool AcceptsClass(IlrClass aClass)
		{
			return selector.IsAccepted(aClass);
		}
		
		internal bool AcceptsAttribute(IlrAttribute attribute)
		{
			return selector.IsAccepted(attribute);
		}
		
		internal bool AcceptsComponentProperty(IlrComponentProperty property)
		{
			return selector.IsAccepted(property);
		}
		
		internal bool AcceptsMethod(IlrMethod method)
		{
			return selector.IsAccepted(method);
		}
		
		protected internal override void  CallAccept(IlrVisitable visitable)
		{
		}
		
		/// <summary>
		/// Prints the fully qualified name of a class.
		/// </summary>
		internal JavaWriterWizard PrintFullyQualifiedName(IlrType type)
		{
			// PrintClassname is applied to the whole qualified name, so the '@' rule is checked
			// against the full dotted string.
			System.String name = type . GetFullyQualifiedName ( ) ;
			PrintClassname(name);
			return this;
		}
		
		/// <summary>
		/// Used for a Method result type or a parameter type or an Attribute type.
		/// </summary>
		internal JavaWriterWizard PrintReference(IlrType type)
		{
			// A generic class instance is written as its raw qualified name followed by the
			// signature of its type arguments. All other types use the plain qualified name.
			if (type.IsClass())
			{
				IlrClass cls = (IlrClass) type;
				IlrClass_Constants.IlrGenericClassInfo genericInfo = cls.GetGenericInfo();
				if (genericInfo != null)
				{
					ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GenericSignatureWriter writer = new ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GenericSignatureWriter(null);
					PrintClassname(ILOG.CoreRuleEngine.Bom.Util.IlrModelUtilities.GetFullyQualifiedRawName(cls));
					IlrType[] actualParams = genericInfo.GetTypeParameters();
					writer.Write(actualParams);
					Print(writer.ToString());
					return this;
				}
			}
			return PrintFullyQualifiedName(type);
		}
		
		internal void WriteMetaAttribute(String name, String value, String defVal)
		{
			// Nothing is written for a null or empty value, or for a value equal to defVal. For
			// example, value "x" with defVal "x" prints nothing, while "y" prints the name and "y"
			// on a new line.
			if (value != null && !value.Equals(""))
			{
				if (defVal == null || (!value.Equals(defVal)))
				{
					Indentln();
					Printsp(name);
					PrintStringLiteral(value);
				}
			}
		}
		
		internal void WriteMetaAttribute(String name, String value)
		{
			WriteMetaAttribute(name, value, null);
		}
		
		internal void WritePackageClause()
		{
			// Output is deferred until the package's first enum or class is written. A package
			// with nothing accepted therefore prints no clause.
			if (pendingPackage != null)
			{
				Println();
				// The very first clause is skipped when it belongs to the default package. A
				// default package met later prints "package <default>;".
				if (packageCount > 0 || !pendingPackage.IsDefaultPackage())
				{
					Printsp(Tokens_Constants.PACKAGE);
					if (pendingPackage.IsDefaultPackage())
					{
						Print('<');
						PrintIdentifier("default");
						Print('>');
					}
					else
						Print(pendingPackage.GetFullyQualifiedName());
					Println(';');
					Println();
				}
				packageCount++;
				pendingPackage = null;
			}
		}
		
		internal IList Sort(IList list)
		{
			if (list != null)
			{
				// Sorting works on a copy, so the model's own list keeps its order. A null list is
				// passed back as is.
				ArrayList newlist = new ArrayList(list);
				Collections.Sort(newlist, IlrModelUtilities.ModelElementComparator);
				return newlist;
			}
			else
				return list;
		}
		
		internal IList SortWithParameters(IList list)
		{
			if (list != null)
			{
				ArrayList newlist = new ArrayList(list);
				Collections.Sort(newlist, IlrModelUtilities.MemberWithParametersComparator);
				return newlist;
			}
			else
				return list;
		}
		
		public void  Inspect(IlrBomPackage pkg)
		{
			// The previous pending package is restored on exit, so visiting a nested package does
			// not replace the outer value for later callers.
			IlrBomPackage oldPendingPackage = pendingPackage;
			pendingPackage = pkg;
			IList enums = pkg.GetEnums();
			enums = Sort(enums);
			IList classes = pkg.GetClasses();
			classes = Sort(classes);
			// Enums come first, then classes, then nested packages, each in comparator order.
			IterateVisit(enums);
			IterateVisit(classes);
			IterateVisit(Sort(pkg.GetNestedPackages()));
			pendingPackage = oldPendingPackage;
		}
		
		internal bool IsNested(IlrClass aClass)
		{
			IlrNamespace enclosingNamespace = aClass.GetEnclosingNamespace();
			// Nested means the enclosing namespace is itself a class; a null namespace counts as
			// not nested.
			return (enclosingNamespace != null) && (enclosingNamespace is IlrClass);
		}
		
		/// <summary>
		/// Dump out the class modifiers
		/// </summary>
		internal void  WriteClassModifiers(IlrClass aClass)
		{
			// Interfaces never get static, final or abstract. Protected and private are written
			// only for nested classes, since a top-level class is either public or has no access
			// word.
			if (!aClass.IsInterface() && aClass.IsStatic())
				Printsp(Tokens_Constants.STATIC);
			if (aClass.IsPublic())
				Printsp(Tokens_Constants.PUBLIC);
			else if (IsNested(aClass))
			{
				if (aClass.IsProtected())
					Printsp(Tokens_Constants.PROTECTED);
				else if (aClass.IsPrivate())
					Printsp(Tokens_Constants.PRIVATE);
			}
			if (!aClass.IsInterface())
			{
				if (aClass.IsSealed())
					Printsp(Tokens_Constants.FINAL);
				if (aClass.IsAbstract())
					Printsp(Tokens_Constants.ABSTRACT);
			}
		}
		
		private void  WriteSuperClassName(IlrClass superClass)
		{
			PrintFullyQualifiedName(superClass);
		}
		
		internal void  WriteClassExtends(IlrClass aClass)
		{
			IList superClasses = aClass.GetSuperclasses();
			if (superClasses != null)
			{
				IlrObjectModel objectModel = aClass.GetObjectModel();
				bool firstToWrite = true;
				for (int i = 0; i < superClasses.Count; i++)
				{
					IlrClass superClass = (IlrClass) superClasses[i];
					// A class lists only its non-interface superclasses here. An interface lists
					// all of its superclasses, because it has no implements clause. The model's
					// object class is always skipped. For example, a class with superclasses
					// [Object, Base, IFoo] prints "extends Base".
					if (!superClass.IsInterface() || aClass.IsInterface())
					{
						if (!objectModel.IsObjectClass(superClass))
						{
							// The keyword goes on its own line before the first name; later names
							// are only separated by commas.
							if (firstToWrite)
							{
								Println();
								Indent();
								Printsp(Tokens_Constants.EXTENDS);
								firstToWrite = false;
							}
							else
							{
								Printsp(',');
							}
							WriteSuperClassName(superClass);
						}
					}
				}
			}
		}
		
		internal void  WriteClassImplements(IlrClass aClass)
		{
			IList superClasses = aClass.GetSuperclasses();
			// Interfaces use "extends" and not "implements"...
			if (superClasses != null && !aClass.IsInterface())
			{
				// Here firstToWrite means the keyword has already been written, which is the
				// opposite sense of the flag in WriteClassExtends.
				bool firstToWrite = false;
				bool firstSuperClass = true;
				for (int i = 0; i < superClasses.Count; i++)
				{
					IlrClass superClass = (IlrClass) superClasses[i];
					if (superClass.IsInterface())
					{
						if (!firstToWrite)
						{
							Println();
							Indent();
							Printsp(Tokens_Constants.IMPLEMENTS);
							firstToWrite = true;
						}
						if (!firstSuperClass)
							Printsp(',');
						else
							firstSuperClass = false;
						WriteSuperClassName(superClass);
					}
				}
			}
		}

		
		/// <summary>
		/// Writes a brace block of name/value pairs, one per line with commas between them, and
		/// recurses for nested property sets. Only persistent properties are written.
		/// </summary>
		internal void  WriteNestedProperties(IlrProperties elt)
		{
			Println('{');
			IncrIndent();
			IIterator iterator = elt.PropertyNames();
			if (iterator != null)
			{
				int count = 0;
				while (iterator.HasNext())
				{
					System.String name = (System.String) iterator.Next();
					if (elt.IsPropertyPersistent(name))
					{
						if (count++ > 0)
						{
							Print(',');
							Println();
							Indent();
						}
						PrintIdentifier(name).Space();
						// A null value is written as "". Any value that is neither a string nor
						// IlrProperties makes the cast throw.
						System.Object value_Renamed = ((IlrTransientProperties) elt).GetPropertyValue(name);
						if (value_Renamed == null)
							value_Renamed = "";
						if (value_Renamed is System.String)
							PrintStringLiteral((System.String) value_Renamed);
						else if (value_Renamed != null)
							WriteNestedProperties((IlrProperties) value_Renamed);
					}
				}
			}
			DecrIndent();
			Indentln();
			Print('}');
		}
		
		/// <summary>
		/// Each persistent property whose name is not in except becomes a line of the form property
		/// name value. Values are handled the same way as in WriteNestedProperties.
		/// </summary>
		internal void  WriteProperties(IlrProperties elt, ICollection except)
		{
			IIterator iterator = elt.PropertyNames();
			while (iterator.HasNext())
			{
				System.String name = (System.String) iterator.Next();
				if ((except == null) || (!Collections.Contains(name, except)))
				{
					if (elt.IsPropertyPersistent(name))
					{
						Println();
						Indent();
						Printsp("property");
						PrintIdentifier(name).Space();
						System.Object value_Renamed = ((IlrTransientProperties) elt).GetPropertyValue(name);
						if (value_Renamed == null)
							value_Renamed = "";
						if (value_Renamed is System.String)
							PrintStringLiteral((System.String) value_Renamed);
						else if (value_Renamed != null)
							WriteNestedProperties((IlrProperties) value_Renamed);
					}
				}
			}
		}
		
		
		internal void  WriteIncludes(IlrObjectModel objectModel)
		{
			// The includedFrom property is read as a list of strings. Each entry becomes a line of
			// the form include "entry";.
			IList includedFrom = (IList) ((IlrTransientProperties) objectModel).GetPropertyValue("includedFrom");
			if (includedFrom != null)
			{
				IIterator iterator = new IteratorAdapter(includedFrom.GetEnumerator());
				while (iterator.HasNext())
				{
					Printsp(Tokens_Constants.INCLUDE).PrintStringLiteral((System.String) iterator.Next()).Println(';');
				}
			}
		}
		
		internal void  WriteProperties(IlrProperties elt)
		{
			WriteProperties(elt, null);
		}

		
		public void  Inspect(IlrCollectionDomain cardinality)
		{
			// Writes min,max with '*' for an unbounded maximum, then optional element type and
			// element domain. For example, min 0 with max Int32.MaxValue gives "0,*".
			Print(cardinality.GetMin()).Print(',');
			if (cardinality.GetMax() == System.Int32.MaxValue)
				Print('*');
			else
				Print(cardinality.GetMax());
			if (cardinality.GetElementType() != null)
			{
				Space().Printsp(Tokens_Constants.CLASS).PrintFullyQualifiedName(cardinality.GetElementType());
			}
			if (cardinality.GetElementDomain() != null)
			{
				Space();
				Visit(cardinality.GetElementDomain());
			}
		}
		
		public void  Inspect(IlrDomainIntersection domainIntersection)
		{
			IList domains = domainIntersection.GetDomains();
			// A null or empty list writes nothing; otherwise the domains appear as a
			// comma-separated list in parentheses.
			if ((domains != null) && (domains.Count != 0))
			{
				Print('(');
				for (int i = 0; i < domains.Count; i++)
				{
					if (i > 0)
						Printsp(',');
					Visit(domains[i]);
				}
				Print(')');
			}
		}
		
		public void  Inspect(IlrPatternDomain patternDomain)
		{
			PrintStringLiteral(patternDomain.GetPattern());
		}
		
		public void  Inspect(IlrBoundedDomain boundedDomain)
		{
            // Uses interval notation, with '[' or ']' chosen by whether each bound is included,
            // and '*' for a missing bound. For example, 1 included to 10 excluded gives [1,10[,
            // and no lower bound with 5 included gives ]*,5].
            if (boundedDomain.GetLowerBound() == null)
            {
                Print(']');
                Print('*');
            }
            else
            {
                if (boundedDomain.IsLowerBoundIncluded())
                    Print('[');
                else
                    Print(']');
                WriteValue(boundedDomain.GetLowerBound(), expectedType);
            }
            Print(',');
            if (boundedDomain.GetHigherBound() == null)
            {
                Print('*');
                Print('[');
            }
            else
            {
                WriteValue(boundedDomain.GetHigherBound(), expectedType);
                if (boundedDomain.IsHigherBoundIncluded())
                    Print(']');
                else
                    Print('[');
            }
		}
		
		public void  Inspect(IlrEnumeratedDomain enumeratedDomain)
		{
			IList staticReferences = enumeratedDomain.GetValues();
			// The list is written across several lines when at least one value has a property,
			// because those values print property lines after themselves.
			bool multiline = false;
			for (int i = 0; i < staticReferences.Count; i++)
			{
				IlrAbstractValue ref_Renamed = (IlrAbstractValue) staticReferences[i];
				if (ref_Renamed.PropertyNames().HasNext())
				{
					multiline = true;
					break;
				}
			}
			WriteDomainItemsList(multiline, staticReferences);
		}
		
		internal void  WriteValue(IlrAbstractValue value, IlrType expectedClass)
		{
            // Value types and expectedClass are compared by reference. When they differ, a cast
            // such as "(T) " goes before the value, which is formatted with the object model's
            // format.
            if (value == null) throw new System.NullReferenceException("Value is null");
            if (value is IlrActualValue)
            {
                IlrActualValue actualValue = (IlrActualValue) value;
                IlrType valueClass = actualValue.GetType();
                if (!System.Object.ReferenceEquals(valueClass, expectedClass)) {
                    // need a cast
                    Print('(').PrintFullyQualifiedName(valueClass).Printsp(')');
                }
                System.String valueOfActualValue = this.objectModel.GetFormat().Format(valueClass,
                                                                    actualValue.GetValue());
                Print(valueOfActualValue);
            }
            else
            {
                // Any value that is not an IlrActualValue is treated as a static reference. It is
                // written as static plus its name, with its properties 8 spaces deeper.
                IlrStaticReference ref_Renamed = (IlrStaticReference) value;
                Printsp(Tokens_Constants.STATIC).PrintIdentifier(ref_Renamed.GetName());
                IncrIndent(2);
                WriteProperties(ref_Renamed);
                DecrIndent(2);
            }
		}
		
		internal void  WriteClassDomain(IlrClass aClass)
		{
			IlrDomain domain = aClass.GetLocalDomain();
			if (domain != null)
			{
				Printsp(Tokens_Constants.DOMAIN);
				// expectedType is set before the visit so that the domain's values of the class's
				// own type are written without casts.
				expectedType = aClass;
				Visit(domain);
				Println();
			}
		}

		
		internal void  WriteMemberModifiers(IlrMember member)
		{
			// Only the first matching access word is written, and members with none of the three
			// get no access word.
			if (member.IsPublic())
			{
				Printsp(Tokens_Constants.PUBLIC);
			}
			else if (member.IsProtected())
			{
				Printsp(Tokens_Constants.PROTECTED);
			}
			else if (member.IsPrivate())
			{
				Printsp(Tokens_Constants.PRIVATE);
			}
		}
		
		public void  Inspect(IlrAttribute attribute)
		{
			if (AcceptsAttribute(attribute))
			{
				// A restriction is written with the restriction keyword alone, without modifiers.
				if (attribute.IsRestriction())
				{
					Printsp(Tokens_Constants.RESTRICTION);
				}
				else
				{
					WriteMemberModifiers(attribute);
					if (attribute.IsStatic())
						Printsp(Tokens_Constants.STATIC);
					if (attribute.IsFinal())
						Printsp(Tokens_Constants.FINAL);
					if (attribute.IsTransient())
						Printsp(Tokens_Constants.TRANSIENT);
					if (attribute.IsReadonly())
						Printsp("readonly");
					if (attribute.IsWriteonly())
						Printsp("writeonly");
				}

				PrintReference(attribute.GetAttributeType()).Space();
				PrintIdentifier(attribute.GetName());
				if (attribute.GetInitialValue() != null)
				{
					Space().Print('=');
					WriteValue((IlrAbstractValue) attribute.GetInitialValue(), attribute.GetAttributeType());
				}
				PrintMemberFooter(attribute);
			}
		}
		
		public void  Inspect(IlrComponentProperty componentProperty)
		{
			if (AcceptsComponentProperty(componentProperty))
			{
                // Output has the form header {, then the read method name and ';' on one line, the
                // write method name and ';' on the next, then } and the footer. A missing accessor
                // leaves a lone ';'.
                PrintComponentPropertyHeader(componentProperty);
				Space().Println('{');
				IncrIndent(1);
                PrintComponentPropertyReadWriteMethods(componentProperty);
				DecrIndent(1);
				Print('}');
				PrintMemberFooter(componentProperty);
			}
		}
		
		private void  PrintMemberFooter(IlrMember member)
		{
			// The domain is checked against the member's type. Properties are written 12 spaces
			// deeper, and a ';' ends the member.
			IlrDomain domain = member.GetLocalDomain();
			if (domain != null)
			{
				Space().Printsp(Tokens_Constants.DOMAIN);
				expectedType = member.GetMemberType();
				Visit(domain);
			}
			IncrIndent(3);
			WriteProperties(member);
			DecrIndent(3);
			Println(';');
		}

		private void  PrintComponentPropertyReadWriteMethods(IlrComponentProperty componentProperty)
		{
			if (componentProperty.GetReadMethod() != null)
				PrintIdentifier(componentProperty.GetReadMethod().GetName());
			Print(';');
			Println();
			if (componentProperty.GetWriteMethod() != null)
				PrintIdentifier(componentProperty.GetWriteMethod().GetName());
			Print(';');
			Println();
		}
		
        private void PrintComponentPropertyHeader(IlrComponentProperty componentProperty)
        {
            WriteMemberModifiers(componentProperty);
            if (componentProperty.IsStatic())
                Printsp(Tokens_Constants.STATIC);
            PrintReference(componentProperty.GetPropertyType()).Space();
            PrintIdentifier(componentProperty.GetName());
        }

		public void  Inspect(IlrIndexedComponentProperty componentProperty)
		{
			if (AcceptsComponentProperty(componentProperty))
			{
                PrintComponentPropertyHeader(componentProperty);
				// The index parameters go in square brackets between the header and the accessor
				// block.
				Print('[');
				WriteParameterList(componentProperty.GetIndexParameters(), false);
				Printsp(']');
				Println('{');
				IncrIndent(1);
				PrintComponentPropertyReadWriteMethods(componentProperty);
				DecrIndent(1);
				Print('}');
				PrintMemberFooter(componentProperty);
			}
		}
		
		internal void  WriteMethodModifiers(IlrMethod method)
		{
			if (method.IsStatic())
				Printsp(Tokens_Constants.STATIC);
			if (method.IsAbstract())
				Printsp(Tokens_Constants.ABSTRACT);
			if (method.IsSynchronized())
				Printsp(Tokens_Constants.SYNCHRONIZED);
		}

		internal void  WriteParameterList(IList parameters, bool isVarArgs)
		{
			if (parameters != null)
			{
				int count = parameters.Count;
				for (int i = 0; i < count; i++)
				{
					if (i > 0)
						Printsp(',');
					IlrParameter parameter = (IlrParameter) parameters[i];
					// When isVarArgs is set, the last parameter is written as its array's
					// component type followed by "...", so a T[] parameter prints as T... name.
					if (isVarArgs && (i == count - 1))
					   PrintReference(parameter.GetParameterType().GetComponentType()).Printsp("...");
					else
						PrintReference(parameter.GetParameterType()).Space();
					PrintIdentifier(parameter.GetName());
					if (parameter.GetParameterDomain() != null)
					{
						Space().Printsp(Tokens_Constants.DOMAIN);
						Visit(parameter.GetParameterDomain());
					}
				}
			}
		}

		internal void  WriteThrowsClause(IList exceptions)
		{
			if (exceptions != null && exceptions.Count > 0)
			{
				// Starts on a new line at the current indent; Inspect(IlrMethod) adds 12 spaces
				// before calling this.
				Indentln().Printsp(Tokens_Constants.THROWS);
				for (int i = 0; i < exceptions.Count; i++)
				{
					IlrClass exception = (IlrClass) exceptions[i];
					if (i > 0)
						Printsp(',');
					PrintFullyQualifiedName(exception);
				}
			}
		}
		
		public void  Inspect(IlrMethod method)
		{
			if (AcceptsMethod(method))
			{
				IlrType resultType = method.GetReturnType();
				WriteMemberModifiers(method);
				WriteMethodModifiers(method);
                System.String name = method.GetName();
                // A generic method prints its formal type parameters before the name.
                if (method.GetGenericInfo() != null)
                {
                    IlrType[] formalParams = method.GetGenericInfo().GetTypeParameters();
                    ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GenericSignatureWriter writer = new ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GenericSignatureWriter(method);
                    writer.Write(formalParams);
                    Printsp(writer.ToString());
                }
                if (method.IsConstructor())
					PrintIdentifier(name);
				else if (method.IsDestructor() && name != null && (name.Length > 0) && (name[0] == '~'))
				{
					Print('~');
					PrintIdentifier(name.Substring(1));
				}
				else if (method.IsOperator())
				{
                    // need to print return type is not same as operator name
				    // e.g., rulePackage()
				    if (!method.GetReturnType().GetFullyQualifiedName().Equals(name)) 
                    {
				        PrintReference(resultType).Space();
				    }
					Printsp(Tokens_Constants.OPERATOR);
					Print(name);
				}
				else
				{
					PrintReference(resultType).Space();
					PrintIdentifier(name);
				}
				Print('(');
				WriteParameterList(method.GetParameters(), method.IsVarArgs());
				Print(')');
				IList exceptions = method.GetMethodExceptions();
				IncrIndent(3);
				WriteThrowsClause(exceptions);
				DecrIndent(3);
				PrintMemberFooter(method);
			}
		}
		
		internal bool ShouldOmit(IlrClass aClass)
		{
			// A class is left out when it came from an included model (it has an includedFrom
			// property), or when compact mode is on and the class has a native class.
			return ((IlrTransientProperties) aClass).GetPropertyValue("includedFrom") != null || (compactMode && (aClass.GetNativeClass() != null));
		}
		
		public void  Inspect(IlrClass aClass)
		{
			if (AcceptsClass(aClass) && !ShouldOmit(aClass))
			{
				// A repeated class is only reported on standard error; it is still written again
				// below.
				if (IsSeen(aClass))
				{
					System.Console.Error.WriteLine("Class " + aClass.GetName() + " seen more than once");
				}
				else 
				{
					See(aClass);
				}
				
				WritePackageClause();
				Indentln();
				WriteClassModifiers(aClass);

			  IlrClass_Constants.IlrGenericClassInfo classInfo = aClass.GetGenericInfo() ;
			  // Only instances of generic types get the instance keyword, not generic definitions.
			  if (classInfo != null && ! classInfo . IsGenericDefinition ( ) ) {// it is an instance of a generic type
			    // Add 'instance' keyword to be able to read it back.
			    Printsp("instance");
			  }
			  if (aClass.GetNativeClass() != null)
					Printsp(Tokens_Constants.NATIVE);
				Printsp(aClass.IsInterface() ? Tokens_Constants.INTERFACE : Tokens_Constants.CLASS);
				PrintClassname(aClass.GetName());
				// Extends, implements and class properties go 8 spaces deeper than the class line.
				IncrIndent(2);
				WriteClassExtends(aClass);
				WriteClassImplements(aClass);
				WriteProperties(aClass);
				DecrIndent(2).Println().Indent();
				Println('{');
				IncrIndent();
				WriteClassDomain(aClass);
				// Members go in a fixed order: nested classes, attributes, properties, indexed
				// properties, constructors, destructor, methods. Lists with parameters use the
				// parameter-aware comparator.
				IterateVisit(Sort(aClass.GetNestedClasses()));
				IterateVisit(Sort(aClass.GetAttributes()));
				IterateVisit(Sort(aClass.GetComponentProperties()));
				IterateVisit(SortWithParameters(aClass.GetIndexedComponentProperties()));
				IterateVisit(SortWithParameters(aClass.GetConstructors()));
				Visit(aClass.GetDestructor());
				IterateVisit(SortWithParameters(aClass.GetMethods()));

                // Reset so the last member's domain type does not carry into later output.
                expectedType = null;
                DecrIndent();
				Indent();
				Println('}');
				
				if (objectModel.IsBusiness()) {
				  // If aClass is a generic definition, go through its instances
				  // and write each instance that is fully bound.
				  IlrClass_Constants.IlrGenericClassInfo genericInfo = aClass.GetGenericInfo() ;
				  // In business models, a generic definition is followed by each of its instances
				  // whose type arguments are fully bound, in sorted order.
				  if ( genericInfo != null && genericInfo.IsGenericDefinition() ) {
				    IList    list  = Sort(genericInfo.GetInstances()) ;
				    int count = ILOG.CoreRuleEngine.Bom.Util.IlrCollections.GetSize(list) ;
				    for ( int i = 0 ; i < count ; i++ ) {
				      IlrClass instance = (IlrClass) list[i] ;
				      if (instance . GetGenericInfo ( ) . IsFullyBound ( ) ) {
				        Visit(instance) ;
				      }
				    }
				  }
				}
				
			}
		}

		/// <summary>
		/// Java Visitor method for every enum this visitor should write.
		/// </summary>
		public void  Inspect(IlrEnum enumeration)
		{
			if (AcceptsEnum(enumeration))
			{
				WritePackageClause();
				Indentln();
				Printsp(Tokens_Constants.ENUM);
				PrintIdentifier(enumeration.GetName()).Space();
				IncrIndent(2);
				WriteProperties(enumeration);
				DecrIndent(2);
				// The enum's domain values are checked against the enum itself, so its own
				// constants print without casts.
				expectedType = enumeration;
				Visit(enumeration.GetDomain());
			}
		}
		
		/// <summary>
		/// Fallback for domain types without their own overload. The layout rule is the same as for
		/// enumerated domains, applied to the static references; any non-domain object throws.
		/// </summary>
		protected override void Inspect(System.Object o)
		{
			if (o is IlrDomain)
			{
				IlrDomain domain = (IlrDomain) o;
				IList items = domain.GetStaticReferences();
				bool multiline = false;
				for (int i = 0; i < items.Count; i++)
				{
					IlrAbstractValue ref_Renamed = (IlrAbstractValue) items[i];
					if (ref_Renamed.PropertyNames().HasNext())
					{
						multiline = true;
						break;
					}
				}
				WriteDomainItemsList(multiline, items);
			}
			else
			{
				throw new System.Exception("This method should never be called!");
			}
		}
		
		private void  WriteDomainItemsList(bool multiline, IList list)
		{
			// Multiline form puts each value on its own indented line inside braces, ending with a
			// newline. Inline form gives, for example, {A, B} with no newline.
			if (multiline)
			{
				Indentln();
				Println('{');
				IncrIndent();
				for (int i = 0; i < list.Count; i++)
				{
					IlrAbstractValue ref_Renamed = (IlrAbstractValue) list[i];
					if (i > 0)
						Print(',').Indentln();
					WriteValue(ref_Renamed, expectedType);
				}
				DecrIndent();
				Indentln();
				Println('}');
			}
			else
			{
				Print('{');
				for (int i = 0; i < list.Count; i++)
				{
					IlrAbstractValue ref_Renamed = (IlrAbstractValue) list[i];
					if (i > 0)
						Printsp(',');
					WriteValue(ref_Renamed, expectedType);
				}
				Print('}');
			}
		}
	}
}
