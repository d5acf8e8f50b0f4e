/*
 * Reads, writes and checks lookup table models through an XML reader/writer and a checker that
 * share one error manager, so their errors and warnings gather in one place. Construction builds
 * the three, then, if resources are given, creates each configured converter provider by type name
 * and registers the converters they declare. Each read or write resets the manager first, runs the
 * operation, and throws the manager's exception if an error was recorded, so a failed read or
 * write never returns normally.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Base.Xml;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Datasource;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Util.Resources;

namespace ILOG.CoreRuleEngine.Lut.Compilation
{
	/// <summary>
	/// Default service reading, writing and checking lookup table models.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDefaultLutModelService : IlrLutModelService
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrErrorManager errorManager;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrLutChecker checker;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrXmlLutModelReaderWriter xmlReaderWriter;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDefaultLutModelService(IlrResources prop)
		{
			// Created first because the reader/writer and the checker below are handed this same
			// instance.
			this.errorManager = new IlrDefaultErrorManager();
			this.xmlReaderWriter = new IlrXmlLutModelReaderWriter(this.errorManager);
			this.checker = new IlrLutChecker(this.errorManager);

			if (prop != null)
			{
				SetXmlConverters(prop);
			}
		}

		/// <summary>
		/// Registers the XML converters declared by the configured providers.
		/// </summary>
		/// <param name="prop">the resources naming the providers.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetXmlConverters(IlrResources prop)
		{
			ArrayList converters = new ArrayList();
			// Provider names come from the ilog.rules.engine.lut.xmlProvider key; an absent key
			// gives an empty array, so no converter is added.
			string[] providerNames = prop.GetStringArray("ilog.rules.engine.lut.xmlProvider", new string[0]);

			for (int i = 0; i < providerNames.Length; i++)
			{
				try
				{
					// Each provider type is resolved by name and created through its parameterless
					// constructor; all providers append to the one shared list.
					System.Type providerType = ILOG.J2CsMapping.Reflect.Helper.GetNativeType(providerNames[i]);
					IlrXmlConverterProvider provider = (IlrXmlConverterProvider)Activator.CreateInstance(providerType);
					provider.DeclareConverters(converters);
				}
				catch (Exception e)
				{
					// Any failure, such as an unknown type or a class that is not an
					// IlrXmlConverterProvider, becomes a warning naming the provider and the
					// exception message, and the loop goes on; converters that provider added
					// before throwing stay in the list.
					string message = this.errorManager.FormatMessage("WARNING_COMPILUT_001", new string[] { providerNames[i], e.Message });
					this.errorManager.AddWarning(new IlrWarning("WARNING_COMPILUT_001", message, e));
				}
			}

			// Converters are registered only after every provider has run, in the order they were
			// declared.
			for (int i = 0; i < converters.Count; i++)
			{
				this.xmlReaderWriter.AddConverter((IlrXmlConverter)converters[i]);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void AddXmlConverter(IlrXmlConverter converter)
		{
			this.xmlReaderWriter.AddConverter(converter);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrWarning[] Check(IlrLutModel model, bool checkDatasource, string password)
		{
			return this.checker.CheckLut(model, checkDatasource, password);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrWarning[] Check(IlrLutModel model, bool checkDatasource)
		{
			return Check(model, checkDatasource, (string)null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrTableLutModel CreateTableLutModel()
		{
			return new IlrTableLutModel();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrWarning[] GetWarnings()
		{
			// Returns the shared manager's warnings, which can include those from the provider
			// loop in the constructor as well as from checks and reads.
			return this.errorManager.GetWarnings();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrLutModel ReadXmlLutModel(TextReader reader, string readerPublicId, IlrObjectModel bom)
		{
			// The manager is reset before the read and tested right after it; if it holds an
			// error, its exception is thrown and the model just read is discarded.
			this.errorManager.Reset();
			IlrLutModel model = this.xmlReaderWriter.Read(reader, readerPublicId, bom);

			if (this.errorManager.HasErrors())
			{
				throw this.errorManager.CreateException();
			}

			return model;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrLutModel ReadXmlLutModel(TextReader reader, string readerPublicId, IlrObjectModel bom, IlrDataSourcePool dataSourcePool)
		{
			this.errorManager.Reset();
			// Same steps as the overload above, with the data source pool also passed to the
			// reader.
			IlrLutModel model = this.xmlReaderWriter.Read(reader, readerPublicId, bom, dataSourcePool);

			if (this.errorManager.HasErrors())
			{
				throw this.errorManager.CreateException();
			}

			return model;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void WriteXmlLutModel(IlrLutModel lutModel, TextWriter writer)
		{
			this.errorManager.Reset();
			// Writing follows the same reset, run and test order; anything already sent to the
			// writer before an error is left there.
			this.xmlReaderWriter.Write(lutModel, writer);

			if (this.errorManager.HasErrors())
			{
				throw this.errorManager.CreateException();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrLutModel ReadXmlLutModel(Stream stream, string readerPublicId, IlrObjectModel bom)
		{
			this.errorManager.Reset();
			// The Stream overloads repeat the TextReader ones step for step.
			IlrLutModel model = this.xmlReaderWriter.Read(stream, readerPublicId, bom);

			if (this.errorManager.HasErrors())
			{
				throw this.errorManager.CreateException();
			}

			return model;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrLutModel ReadXmlLutModel(Stream stream, string readerPublicId, IlrObjectModel bom, IlrDataSourcePool dataSourcePool)
		{
			this.errorManager.Reset();
			IlrLutModel model = this.xmlReaderWriter.Read(stream, readerPublicId, bom, dataSourcePool);

			if (this.errorManager.HasErrors())
			{
				throw this.errorManager.CreateException();
			}

			return model;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void WriteXmlLutModel(IlrLutModel lutModel, Stream os)
		{
			this.errorManager.Reset();
			this.xmlReaderWriter.Write(lutModel, os);

			if (this.errorManager.HasErrors())
			{
				throw this.errorManager.CreateException();
			}
		}
	}
}
