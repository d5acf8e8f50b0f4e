using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace ILOG.Rules.TeamServer.Synchronization.ILOGRulesTeamServerWebService
{
  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlInclude(typeof(RuleArtifactWrapperArrayFallible))]
  [System.Xml.Serialization.XmlInclude(typeof(RuleArtifactDocumentWrapperFallible))]
  [System.Xml.Serialization.XmlInclude(typeof(RuleArtifactWSDescriptorArrayFallible))]
  [System.Xml.Serialization.XmlInclude(typeof(IntFallible))]
  [System.Xml.Serialization.XmlInclude(typeof(RuleArtifactDocumentWSDescriptorArrayFallible))]
  [System.Xml.Serialization.XmlInclude(typeof(RuleArtifactDocumentWSDescriptorFallible))]
  [System.Xml.Serialization.XmlInclude(typeof(StringFallible))]
  [System.Xml.Serialization.XmlInclude(typeof(BoolFallible))]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class Fallible
  {
    private bool hasSucceededField;
    public bool HasSucceeded
    {
      get { return this.hasSucceededField; }
      set { this.hasSucceededField = value; }
    }

    private string failureReasonField;

    public string FailureReason
    {
      get { return this.failureReasonField; }
      set { this.failureReasonField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class BoolFallible : Fallible
  {
    private bool valueField;

    public bool Value
    {
      get { return this.valueField; }
      set { this.valueField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class RuleArtifactWrapper
  {
    private RuleArtifactWSDescriptor descriptorField;

    public RuleArtifactWSDescriptor Descriptor
    {
      get { return this.descriptorField; }
      set { this.descriptorField = value; }
    }

    private string contentField;

    public string Content
    {
      get { return this.contentField; }
      set { this.contentField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class RuleArtifactWSDescriptor
  {
    private string signatureField;

    public string Signature
    {
      get { return this.signatureField; }
      set { this.signatureField = value; }
    }

    private System.Guid uuidField;

    public System.Guid Uuid
    {
      get { return this.uuidField; }
      set { this.uuidField = value; }
    }

    private string nameField;

    public string Name
    {
      get { return this.nameField; }
      set { this.nameField = value; }
    }

    private string packageField;

    public string Package
    {
      get { return this.packageField; }
      set { this.packageField = value; }
    }

    private string typeField;

    public string Type
    {
      get { return this.typeField; }
      set { this.typeField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class RuleArtifactDocumentWrapper
  {
    private RuleArtifactDocumentWSDescriptor descriptorField;

    public RuleArtifactDocumentWSDescriptor Descriptor
    {
      get { return this.descriptorField; }
      set { this.descriptorField = value; }
    }

    private byte[] dataField;

    [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
    public byte[] Data
    {
      get { return this.dataField; }
      set { this.dataField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class RuleArtifactDocumentWSDescriptor
  {
    private string folderField;

    public string Folder
    {
      get { return this.folderField; }
      set { this.folderField = value; }
    }

    private string nameField;

    public string Name
    {
      get { return this.nameField; }
      set { this.nameField = value; }
    }

    private int idField;

    public int Id
    {
      get { return this.idField; }
      set { this.idField = value; }
    }

    private string publishingLanguageField;

    public string PublishingLanguage
    {
      get { return this.publishingLanguageField; }
      set { this.publishingLanguageField = value; }
    }

    private string typeField;

    public string Type
    {
      get { return this.typeField; }
      set { this.typeField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class RuleArtifactWrapperArrayFallible : Fallible
  {
    private RuleArtifactWrapper[] artifactsField;

    public RuleArtifactWrapper[] Artifacts
    {
      get { return this.artifactsField; }
      set { this.artifactsField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class RuleArtifactWSDescriptorArrayFallible : Fallible
  {
    private RuleArtifactWSDescriptor[] descriptorsField;

    public RuleArtifactWSDescriptor[] Descriptors
    {
      get { return this.descriptorsField; }
      set { this.descriptorsField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class IntFallible : Fallible
  {
    private int valueField;

    public int Value
    {
      get { return this.valueField; }
      set { this.valueField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class RuleArtifactDocumentWSDescriptorArrayFallible : Fallible
  {
    private RuleArtifactDocumentWSDescriptor[] descriptorsField;

    public RuleArtifactDocumentWSDescriptor[] Descriptors
    {
      get { return this.descriptorsField; }
      set { this.descriptorsField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class RuleArtifactDocumentWrapperFallible : Fallible
  {
    private RuleArtifactDocumentWrapper ruleArtifactDocumentWrapperField;

    public RuleArtifactDocumentWrapper RuleArtifactDocumentWrapper
    {
      get { return this.ruleArtifactDocumentWrapperField; }
      set { this.ruleArtifactDocumentWrapperField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class RuleArtifactDocumentWSDescriptorFallible : Fallible
  {
    private RuleArtifactDocumentWSDescriptor ruleArtifactDocumentWSDescriptorField;

    public RuleArtifactDocumentWSDescriptor RuleArtifactDocumentWSDescriptor
    {
      get { return this.ruleArtifactDocumentWSDescriptorField; }
      set { this.ruleArtifactDocumentWSDescriptorField = value; }
    }
  }

  [GeneratedCode("System.Xml", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(Namespace = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
  [Serializable()]
  public class StringFallible : Fallible
  {
    private string valueField;

    public string Value
    {
      get { return this.valueField; }
      set { this.valueField = value; }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class GetVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public string Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((string)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class CanUserCreateDocLibCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal CanUserCreateDocLibCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public BoolFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((BoolFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class CanUserAddItemsToDocLibCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal CanUserAddItemsToDocLibCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public BoolFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((BoolFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class CanUserEditItemsInDocLibCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal CanUserEditItemsInDocLibCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public BoolFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((BoolFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class HasRuleDocumentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal HasRuleDocumentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public BoolFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((BoolFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class IsValidCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal IsValidCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public BoolFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((BoolFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class HasUserCheckedOutCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal HasUserCheckedOutCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public BoolFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((BoolFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class CreateDocumentLibraryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal CreateDocumentLibraryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public StringFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((StringFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class AddDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal AddDocumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public RuleArtifactDocumentWSDescriptorFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((RuleArtifactDocumentWSDescriptorFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class CommitDocumentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal CommitDocumentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class GetRuleArtifactDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetRuleArtifactDocumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public RuleArtifactDocumentWrapperFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((RuleArtifactDocumentWrapperFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class GetRuleArtifactDocumentWSDescriptorsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetRuleArtifactDocumentWSDescriptorsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public RuleArtifactDocumentWSDescriptorArrayFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((RuleArtifactDocumentWSDescriptorArrayFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class LockDocumentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal LockDocumentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public RuleArtifactDocumentWSDescriptorArrayFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((RuleArtifactDocumentWSDescriptorArrayFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class LockDocumentListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal LockDocumentListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public RuleArtifactDocumentWSDescriptorArrayFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((RuleArtifactDocumentWSDescriptorArrayFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class RemoveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal RemoveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class RollbackDocumentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal RollbackDocumentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class UnlockDocumentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal UnlockDocumentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class UpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal UpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class GetRuleArtifactCountCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetRuleArtifactCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public IntFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((IntFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class GetTypedRuleArtifactCountCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetTypedRuleArtifactCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public IntFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((IntFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class GetRuleArtifactWSDescriptorsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetRuleArtifactWSDescriptorsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public RuleArtifactWSDescriptorArrayFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((RuleArtifactWSDescriptorArrayFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class GetTypedRuleArtifactWSDescriptorsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetTypedRuleArtifactWSDescriptorsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public RuleArtifactWSDescriptorArrayFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((RuleArtifactWSDescriptorArrayFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class GetArtifactsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetArtifactsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public RuleArtifactWrapperArrayFallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((RuleArtifactWrapperArrayFallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class SaveArtifactsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal SaveArtifactsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class SaveArtifactPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal SaveArtifactPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class SaveArtifactBodyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal SaveArtifactBodyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class CreateNewRuleArtifactCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal CreateNewRuleArtifactCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }

  [GeneratedCode("System.Web.Services", "2.0.50727.1433")]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class RemoveRuleArtifactCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal RemoveRuleArtifactCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public Fallible Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((Fallible)(this.results[0]));
      }
    }
  }
}
