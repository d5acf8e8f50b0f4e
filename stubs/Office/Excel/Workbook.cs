// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// A workbook: its sheets, styles and custom XML parts. Saving writes the sheets' cell values
	/// and formulas and the custom XML parts to one XML file, which Workbooks.Open reads back; of an
	/// Office Open XML file it reads the custom XML parts and the named cell styles.
	/// </summary>
	public class Workbook : _Workbook
	{
		private Worksheet _activeSheet;

		internal Workbook(Application application, string fullName, string name)
		{
			Application = application;
			FullName = fullName ?? name;
			Name = name;
			CustomXMLParts = new CustomXMLParts();
			Styles = new Styles();
			Worksheets = new Sheets(this);
			_activeSheet = Worksheets.Create("Sheet1", null);
			Saved = true;
		}

		public event WorkbookEvents_SheetActivateEventHandler SheetActivate;
		public event WorkbookEvents_SheetDeactivateEventHandler SheetDeactivate;
		public event WorkbookEvents_SheetChangeEventHandler SheetChange;
		public event WorkbookEvents_SheetCalculateEventHandler SheetCalculate;
		public event WorkbookEvents_NewSheetEventHandler NewSheet;

		public Application Application { get; private set; }

		public string Name { get; private set; }

		public string FullName { get; private set; }

		/// <summary>The folder of the file, empty while never saved.</summary>
		public string Path
		{
			get { return FullName == Name ? string.Empty : System.IO.Path.GetDirectoryName(FullName); }
		}

		public bool Saved { get; set; }

		public CustomXMLParts CustomXMLParts { get; private set; }

		public Styles Styles { get; private set; }

		public Sheets Worksheets { get; private set; }

		public Sheets Sheets
		{
			get { return Worksheets; }
		}

		public object ActiveSheet
		{
			get { return _activeSheet; }
		}

		public void Activate()
		{
			Application.Activate(this);
		}

		/// <summary>Saves to the workbook's file (into the current folder when never saved), after WorkbookBeforeSave.</summary>
		public void Save()
		{
			if (Application.BeforeSave(this, Path.Length == 0))
			{
				Write(Path.Length == 0 ? System.IO.Path.GetFullPath(Name) : FullName);
			}
		}

		public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null, object CreateBackup = null,
			XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
		{
			if (Application.BeforeSave(this, true))
			{
				Write(System.IO.Path.GetFullPath((string)Filename));
			}
		}

		/// <summary>Closes the workbook after WorkbookBeforeClose, saving it first when SaveChanges is true.</summary>
		public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
		{
			if (!Application.BeforeClose(this))
			{
				return;
			}
			if (SaveChanges is bool && (bool)SaveChanges)
			{
				if (Filename is string) SaveAs(Filename); else Save();
			}
			Application.Workbooks.Remove(this);
		}

		internal void OnSheetActivated(Worksheet sheet)
		{
			Worksheet previous = _activeSheet;
			if (previous == sheet)
			{
				return;
			}
			_activeSheet = sheet;
			if (previous != null && SheetDeactivate != null)
			{
				SheetDeactivate(previous);
			}
			if (SheetActivate != null)
			{
				SheetActivate(sheet);
			}
			Application.OnSheetActivated(sheet, previous);
		}

		internal void OnSheetAdded(Worksheet sheet)
		{
			Saved = false;
			if (NewSheet != null)
			{
				NewSheet(sheet);
			}
		}

		internal void OnSheetChanged(Range target)
		{
			Saved = false;
			if (SheetChange != null)
			{
				SheetChange(target.Worksheet, target);
			}
			Application.OnSheetChanged(target);
			if (SheetCalculate != null)
			{
				SheetCalculate(target.Worksheet);
			}
		}

		internal void OnSheetRemoved(Worksheet sheet)
		{
			if (_activeSheet == sheet)
			{
				_activeSheet = (Worksheet)Worksheets[1];
			}
		}

		private void Write(string fullName)
		{
			XElement root = new XElement("Workbook");
			foreach (CustomXMLPart part in CustomXMLParts)
			{
				root.Add(new XElement("CustomXMLPart", new XAttribute("Id", part.Id), part.XML));
			}
			foreach (Worksheet sheet in Worksheets)
			{
				root.Add(sheet.ToXml());
			}
			root.Save(fullName);
			FullName = fullName;
			Name = System.IO.Path.GetFileName(fullName);
			Saved = true;
		}

		internal void Load(string fullName)
		{
			if (File.ReadAllBytes(fullName).Take(2).SequenceEqual(new byte[] { (byte)'P', (byte)'K' }))
			{
				LoadPackage(fullName);
				return;
			}
			XElement root = XElement.Load(fullName);
			foreach (XElement part in root.Elements("CustomXMLPart"))
			{
				CustomXMLParts.Add(part.Value).Id = (string)part.Attribute("Id");
			}
			bool first = true;
			foreach (XElement sheet in root.Elements("Worksheet"))
			{
				Worksheet worksheet = first ? _activeSheet : Worksheets.Create((string)sheet.Attribute("Name"), null);
				worksheet.Name = (string)sheet.Attribute("Name");
				worksheet.FromXml(sheet);
				first = false;
			}
			Saved = true;
		}

		/// <summary>
		/// An Office Open XML workbook (as the rule tools write one): the custom XML parts that the
		/// workbook part relates to, and the named cell styles of its styles part.
		/// </summary>
		private void LoadPackage(string fullName)
		{
			XNamespace relationships = "http://schemas.openxmlformats.org/package/2006/relationships";
			using (ZipArchive package = ZipFile.OpenRead(fullName))
			{
				foreach (XElement relationship in Part(package, "xl/_rels/workbook.xml.rels").Elements(relationships + "Relationship"))
				{
					string target = ((string)relationship.Attribute("Target")).TrimStart('/');
					if (((string)relationship.Attribute("Type")).EndsWith("/customXml"))
					{
						CustomXMLParts.Add(Part(package, target).ToString(SaveOptions.DisableFormatting));
					}
					else if (((string)relationship.Attribute("Type")).EndsWith("/styles"))
					{
						Styles.Load(Part(package, target.Contains("/") ? target : "xl/" + target));
					}
				}
			}
			Saved = true;
		}

		private static XElement Part(ZipArchive package, string name)
		{
			using (Stream stream = package.Entries.First(e => string.Equals(e.FullName, name, System.StringComparison.OrdinalIgnoreCase)).Open())
			{
				return XElement.Load(stream);
			}
		}
	}
}
