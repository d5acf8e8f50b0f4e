using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.XML.Sax;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Bom.Util;

namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	/// <summary>
	/// Serializer of BOM files.
	/// </summary>
	public class IlrJavaSerializer : IlrAbstractSerializer
	{
		/// <summary>
		/// The name of this serializer.
		/// </summary>
		public const string Name = "bom_java";

        /// <summary> 
        /// Creates a new instance of <code>IlrJavaSerializer</code>.
        /// </summary>
		public IlrJavaSerializer()
		{
		}

        /// <summary> 
        /// Returns the name of this serializer.
        /// </summary>
        public override string GetName()
		{
			return Name;
		}

        /// <summary>
        /// An unresolved native class is ignored without error while reading.
        /// </summary>
        [CLSCompliant(false)]
        public override void NativeClassNotFound(string fullyQualifiedName)
        {
        }

        /// <summary> 
        /// Returns the default header of Java BOM files.
        /// </summary>
        public string GetHeader()
		{
			// The header is built from GetName(), so a subclass that overrides the name also
			// changes the header that is written and recognised.
			return "// -- " + GetName();
		}

        /// <summary> 
        /// Returns the maximum number of characters that needs to be looked ahead in
        /// the stream in order to determine the type of the data.
        /// </summary>
        public override int GetMaximumLookahead()
		{
			// The lookahead is exactly the header length, for example 5 for "// -- " plus 8 for
			// "bom_java", 13 characters in all, which is what CheckStreamHeader reads.
			return GetHeader().Length;
		}

        /// <summary> 
        /// Checks whether a stream is in Java BOM format. 
        /// </summary>
        public override bool CheckStreamHeader(System.IO.TextReader reader)
		{
			string header = GetHeader();
			char[] chars = new char[header.Length];
			// The header matches only if exactly its full length can be read; a shorter stream is
			// rejected before the characters are compared. The characters consumed here are not
			// pushed back, so the caller must rewind or reopen the reader before parsing.
			if (reader.Read(chars, 0, chars.Length) == header.Length)
			{
				string head = new string(chars);
				return head.Equals(header);
			}

			return false;
		}

        /// <summary> 
        /// Writes an objectModel into a Java BOM source stream.
        /// </summary>
        /// <remarks> 
        /// This method is equivalent to the following line of code: 
		/// <code>
        /// 	writeObjectModel(objectModel, writer, null);
		/// </code> which
		/// means that all the objectModel is written.
        /// </remarks>
        /// <seealso cref="WriteObjectModel(IlrObjectModel, System.IO.TextWriter,IlrSelector)">
		/// </seealso>
		public override void  WriteObjectModel(IlrObjectModel objectModel, System.IO.TextWriter writer)
		{
			WriteObjectModel(objectModel, writer, null);
		}

        /// <summary> 
        /// Writes an objectModel with only the elements selected into a Java BOM source stream.
        /// </summary>
        /// <remarks>
        /// This method is equivalent to the following line of code:
        /// <code>
        ///  writeObjectModel(objectModel, writer, selector, null);
        /// </code>
        /// </remarks>
        /// <param name="objectModel">The object model to write.</param>
        /// <param name="writer">The stream to write the object model to.</param>
        /// <param name="selector">The selector used to select what is to be
        /// written. This selector uses the context sensitive
        /// selection mechanism (see <see cref="IlrContextualSelect"/> method).
        /// </param>
        /// <seealso cref="WriteObjectModel(IlrObjectModel,System.IO.TextWriter,IlrSelector)">
        /// </seealso>
        /// <seealso cref="IlrContextualSelect">
        /// </seealso>
        public override void WriteObjectModel(IlrObjectModel objectModel, 
                                              System.IO.TextWriter writer,
											  IlrSelector selector)
		{
			WriteObjectModel(objectModel, writer, selector, null);
		}

        /// <summary> 
        /// Writes an objectModel with only the elements selected into a Java BOM source stream.
        /// </summary>
        /// <remarks>
        /// <para>
        /// All elements required to be coherent are written.
        /// This means if the writing may have problems if the content to be written contains references to elements that are not part of it.
        /// This will also ensures that this reference are resolved the next time the BOM file is read back.
        /// </para>
        /// <para>
        /// If preselection is not null, it will be honored.
        /// This means if you specify: 
        /// <code>selector.add(<i>my element should be here</i>)</code>
        /// it is guaranteed that at the end of the call, 
        /// <code><i>my element should be here</i>.getModel() == model</code> will be true.
        /// </para>
        /// <para>
        /// If initialTypes is not null, it will add all the elements and members required 
        /// to write objects of the specified types if they have already been instantiated. 
        /// For example, if your object <code>o</code> already has a property <code>p</code>
        /// with a non-null value, then <code>o.getType().getPropertyCount()</code>
        /// will require that all the members of this type are selected.
        /// Types must be getType's types, not classes.
        /// </para>
        /// </remarks>
        /// <param name="objectModel">The object model to write.</param>
        /// <param name="writer">The stream to write the object model to.</param>
        /// <param name="selector">The selector used to select what is to be
        /// written. This selector uses the context sensitive
        /// selection mechanism (see <see cref="IlrContextualSelect"/> method).
        /// </param>
        /// <param name="initialTypes">An enumeration of initial types.</param>
        /// <seealso cref="WriteObjectModel(IlrObjectModel, System.IO.TextWriter)">
        /// </seealso>
        /// <seealso cref="IlrContextualSelect"></seealso>
        public override void WriteObjectModel(IlrObjectModel objectModel, 
			                                  System.IO.TextWriter writer,
											  IlrSelector selector,
											  IIterator initialTypes)
		{
            // The coherent selector widens the user's selection so that every referenced element
            // is written too, which lets the file be read back with its references resolved.
            IlrSelector filter = new IlrCoherentSelector(objectModel, selector, initialTypes);
			WritePartialObjectModel(objectModel, writer, filter);
		}

        /// <summary> 
        /// Writes a partial object model into a Java BOM source stream.
        /// </summary>
        /// <remarks> 
        /// A partial object model differs from a regular object model in that
        /// the selected elements are not guaranteed to be coherent, nor to have
        /// any type defined. This functionality is typically used to build patches.
        /// </remarks>
        /// <param name="objectModel">The object model to write.</param>
        /// <param name="writer">The stream to write the object model to.</param>
        /// <param name="selector">The selector used to select what is to be
        /// written. This selector uses the context sensitive
        /// selection mechanism (see <see cref="IlrContextualSelect"/> method).
        /// </param>
        /// <seealso cref="WriteObjectModel(IlrObjectModel,System.IO.TextWriter,IlrSelector)">
        /// </seealso>
        /// <seealso cref="IlrContextualSelect">
        /// </seealso>
        public override void WritePartialObjectModel(IlrObjectModel objectModel, 
			                                         System.IO.TextWriter writer,
			                                         IlrSelector selector)
		{
			// A null selector means the whole model is written.
			if (selector == null)
				selector = IlrSelectors.AllElements;
			// Compact mode is read at write time, so a change to it between calls affects the next
			// write.
			JavaWriterWizard wiz = new JavaWriterWizard(GetHeader(), objectModel, writer, selector, IsCompactMode());
			wiz.Write();
		}

        [System.CLSCompliant(false)]
        /// <summary> 
        /// Reads a stream that is in Java BOM source format.
        /// </summary>
        /// <param name="s">The stream containing the BOM to be read.</param>
        /// <returns>The object model resulting from reading the BOM.</returns>
        public override IlrDynamicObjectModel ReadObjectModel(System.IO.TextReader s)
		{
			// A fresh dynamic model takes its native class lookup setting from this serializer
			// before any parsing starts.
			IlrDynamicObjectModel model = new IlrDynamicObjectModel();
			model.SetNativeClassLookupEnabled(IsNativeClassLookupEnabled());
			model.SetClassLoader(model.GetClassLoader());
			ReadObjectModel(model, s);
			return model;
		}

        /// <summary> 
        /// Reads an object model source defined in a stream, and populates the
        /// BOM object model with the result.
        /// </summary>
        /// <param name="model">The object model to populate.</param>
        /// <param name="s">The stream containing the BOM to be read.</param>
        public override void ReadObjectModel(IlrMutableObjectModel model, 
			                                 System.IO.TextReader s)
		{
			// Linking is switched off only for the duration of the parse and restored in the
			// finally block, so the caller's linking state survives both success and any thrown
			// error.
			bool isLinking = model.IsLinking();
			try
			{
				model.SetLinking(false);

				IlrNativeSyntaxReader parser = new IlrNativeSyntaxReader();
				IlrModelSAXHandler handler = new IlrModelSAXHandler(model.GetModelFactory(), parser, this);
				// Business models are read without linking or updating; only non-business models
				// have references resolved and existing elements updated.
				handler.SetLink(!model.IsBusiness());
				handler.SetUpdate(!model.IsBusiness());

				parser.Handler = handler;
				parser.Parse(s);
			}
			catch (SAXParseException saxe)
			{
				// A SAX exception that wraps an underlying exception rethrows that inner exception
				// unchanged, so callers see the real cause rather than a syntax error.
				Exception except = saxe.GetException();
				if (except != null)
				{
					throw except;
				}
				else
				{
					// A line number of -1 means the parser had no position; only then is the
					// syntax error raised without a line number.
					if (saxe.LineNumber != - 1)
					{
						throw new IlrSyntaxError(saxe.LineNumber, saxe.Message);
					}
					else
					{
						throw new IlrSyntaxError(saxe.Message);
					}
				}
			}
			catch (System.Exception except)
			{
				throw new IlrSyntaxError(except.Message);
			}
			finally
			{
				model.SetLinking(isLinking);
			}
		}

        /// <summary> 
        /// Includes a BOM file in another.
        /// </summary>
        /// <remarks>
        /// This method is called when a BOM object model includes another.
        /// This method looks for a syntactically valid file at the specified
        /// location, parses it, and populates the object model provided.
        /// </remarks>
        /// <param name="model">The object model being populated.</param>
        /// <param name="fileName">
        /// The name of of the BOM file being included.
        /// </param>
        public void Include(IlrMutableObjectModel model, string fileName)
		{
			// The linking state is saved before the include and restored afterwards, whatever
			// linking changes the included file causes.
			bool isLinking = model.IsLinking();
			// No parser is passed to the handler; it is expected to open and parse the included
			// file by name on its own.
			IlrModelSAXHandler handler = new IlrModelSAXHandler(model.GetModelFactory(), null, this);
			try
			{
				handler.Include(fileName);
			}
			catch (SAXParseException saxe)
			{
				// Unlike the read methods, a wrapped inner exception is not unwrapped here, so any
				// SAX parse failure from an included file becomes a syntax error.
				if (saxe.LineNumber != - 1)
				{
					throw new IlrSyntaxError(saxe.LineNumber, saxe.Message);
				}
				else
				{
					throw new IlrSyntaxError(saxe.Message);
				}
			}
			catch (System.Exception e)
			{
				throw new IlrSyntaxError(e.Message);
			}
			finally
			{
				model.SetLinking(isLinking);
			}
		}

        /// <summary> 
        /// Reads a partial object model source defined in a stream, and populates the
        /// BOM object model with the result. A partial object model is one that
        /// does not contain any type definitions.
        /// </summary>
        /// <param name="model">
        /// The object model to populate.
        /// </param>
        /// <param name="s">
        /// The stream containing the partial object model to read.
        /// </param>
        /// <returns>
        /// The list of missing classes that prevent general resolution of
        /// the partial BOM. This is the list of members and types that
        /// are referenced by the members and types present in the object
        /// model but not defined in the object model itself.
        /// </returns>
        public override System.Collections.ICollection ReadPartialObjectModel(IlrMutableObjectModel model,
                                                                              System.IO.TextReader s)
        {
            return ReadPartialObjectModel(model, s, null);
        }

        /// <summary> 
        /// Reads a partial object model source defined in a stream, and populates the
        /// BOM object model with the result. A partial object model is one that
        /// does not contain any type definitions.
        /// </summary>
        /// <param name="model">
        /// The object model to populate.
        /// </param>
        /// <param name="s">
        /// The stream containing the partial object model to read.
        /// </param>
        /// <param name="properties">
        /// Properties to be applied to types when they are created.
        /// </param>
        /// <returns>
        /// The list of missing classes that prevent general resolution of
        /// the partial BOM. This is the list of members and types that
        /// are referenced by the members and types present in the object
        /// model but not defined in the object model itself.
        /// </returns>
        public override System.Collections.ICollection ReadPartialObjectModel(IlrMutableObjectModel model,
                                                                              System.IO.TextReader s,
                                                                              IlrProperties properties)
		{

            // This method never calls SetLinking(false) itself, but the finally block still
            // restores the caller's linking state.
            bool isLinking = model.IsLinking();

            try
            {
                IlrNativeSyntaxReader parser = new IlrNativeSyntaxReader();
                IlrModelSAXHandler handler = new IlrModelSAXHandler(model.GetModelFactory(), parser, this);
                // Linking stays off for partial models even when the model is not a business
                // model, because referenced types may be absent; those unresolved references come
                // back as the missing classes.
                handler.SetLink(false);
                handler.SetUpdate(!model.IsBusiness());
                handler.SetPropertiesToApply(properties);
                parser.Handler = handler;
                parser.Parse(s);
                return handler.GetMissingClasses();
            }
            catch (SAXParseException saxe)
            {
                Exception except = saxe.GetException();
                if (except != null)
                {
                    throw except;
                }
                else
                {
                    if (saxe.LineNumber != - 1)
                    {
                        throw new IlrSyntaxError(saxe.LineNumber, saxe.Message);
                    }
                    else
                    {
                        throw new IlrSyntaxError(saxe.Message);
                    }
                }
            }
			catch (System.Exception except)
			{
				throw new IlrSyntaxError(except.Message);
			}
			finally
			{
				model.SetLinking(isLinking);
			}
		}

        /// <summary>
        /// Lexer/parser for domains used to build values.
        /// </summary>
        /// <param name="model">
        /// The model to be used to create references to elements.
        /// </param>
        /// <param name="s">
        /// A stream containing the code to be used to build the value.
        /// </param>
        /// <param name="type">
        /// The type of the resulting domain.
        /// </param>
        /// <returns>
        /// The resulting domain.
        /// </returns>
        /// <exception cref="IlrNoSuchTypeException">
        /// If parsing refers to a non-existent type.
        /// </exception>
        /// <exception cref="IlrNoSuchMemberException">
        /// If parsing refers to a non-existent member.
        /// </exception>
        public IlrDomain ReadDomain(IlrMutableObjectModel model, string s, IlrType type)
		{
			// Linking is not changed while the domain is read, but the caller's linking state is
			// still restored in the finally block.
			bool isLinking = model.IsLinking();
			try
			{
				IlrNativeSyntaxReader parser = new IlrNativeSyntaxReader();
				IlrModelSAXHandler handler = new IlrModelSAXHandler(model.GetModelFactory(), parser, this);
				// The domain handler, not the model handler, receives the parse events; the result
				// is then read back from the model handler using that same domain handler.
				IContentHandler dh = handler.GetDomainHandler(type);

                parser.Handler = dh;
                // ParseDomain parses a string holding only a domain expression, not a whole BOM
                // source with its header.
                parser.ParseDomain(s);
				return handler.GetDomain(dh);
			}
			catch (SAXParseException saxe)
			{
				Exception except = saxe.GetException();
				if (except != null)
				{
					throw except;
				}
				else
				{
					if (saxe.LineNumber != - 1)
					{
						throw new IlrSyntaxError(saxe.LineNumber, saxe.Message);
					}
					else
					{
						throw new IlrSyntaxError(saxe.Message);
					}
				}
			}
			catch (System.Exception except)
			{
				throw new IlrSyntaxError(except.Message);
			}
			finally
			{
				model.SetLinking(isLinking);
			}
		}

        /// <summary> 
        /// Writes a domain from a specified BOM object model. 
        /// </summary>
        /// <param name="objectModel">
        /// The object model that includes the specified domain.
        /// </param>
        /// <param name="domain">
        /// The domain to be written.
        /// </param>
        /// <param name="type">
        /// The type of the domain to be written.
        /// </param>
        /// <param name="writer">
        /// Writes the specified BOM object model into the object stream.
        /// </param>
        public void WriteDomain(IlrObjectModel objectModel, 
			                    IlrDomain domain, 
			                    IlrType type, 
			                    System.IO.TextWriter writer)
		{
			// All elements are selected, so the written domain can refer to any element of the
			// model.
			JavaWriterWizard pro = new JavaWriterWizard(GetHeader(), objectModel, writer, IlrSelectors.AllElements, IsCompactMode());
            // The expected type is set before visiting, so the domain is written against the
            // declared type of the value.
            pro.expectedType = type;
			pro.Visit(domain);
		}
    }
}
