// Stands in for the maker's separate diagram component library (ILOG.Diagrammer.Design): selection, commands, editor service, designer host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;

namespace ILOG.Diagrammer.Design
{
  /// <summary>The commands of a diagram design surface.</summary>
  public static class DiagramCommands
  {
    private static readonly Guid Group = new Guid("5f1c2a3e-8d4b-4c59-9a61-0b7e2d3c4f10");
    public static readonly CommandID PerformGraphLayout = new CommandID(Group, 1);
    public static readonly CommandID CreateLink = new CommandID(Group, 2);
    public static readonly CommandID BringForward = new CommandID(Group, 3);
    public static readonly CommandID SendBackward = new CommandID(Group, 4);
    public static readonly CommandID ZoomIn = new CommandID(Group, 5);
    public static readonly CommandID ZoomOut = new CommandID(Group, 6);
  }

  /// <summary>What the application hosting a diagram editor provides to it.</summary>
  public interface IDiagrammerEditorService
  {
    IDesignerHost ActiveHost { get; }
    bool AreCommandsEnabled { get; }
    bool IsReadOnly { get; }
    void SetStatusBarText(string text);
    void ShowContextMenu(CommandID command, int x, int y);
    void UpdateUI();
  }

  public class SelectionChangedEventArgs : EventArgs
  {
    public SelectionChangedEventArgs(GraphicObject[] oldSelection, GraphicObject[] newSelection)
    {
      OldSelection = oldSelection;
      NewSelection = newSelection;
    }
    public GraphicObject[] OldSelection { get; private set; }
    public GraphicObject[] NewSelection { get; private set; }
  }

  /// <summary>The selected objects of a design surface, the last one selected being the primary selection.</summary>
  public class GraphicSelection : IEnumerable<GraphicObject>
  {
    private readonly List<GraphicObject> _selected = new List<GraphicObject>();

    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    public GraphicObject PrimarySelection { get { return _selected.Count == 0 ? null : _selected[_selected.Count - 1]; } }
    public int SelectedCount { get { return _selected.Count; } }

    public IEnumerable<GraphicObject> GetSelectedObjects() { return _selected.ToArray(); }
    public bool Contains(GraphicObject obj) { return _selected.Contains(obj); }

    /// <summary>Selects these objects in place of the selected ones; none (null) clears the selection.</summary>
    public void SetSelectedObjects(IEnumerable<GraphicObject> objects)
    {
      Change(() => { _selected.Clear(); _selected.AddRange((objects ?? new GraphicObject[0]).Where(o => o != null).Distinct()); });
    }

    public void AddSelectedObject(GraphicObject obj)
    {
      Change(() => { _selected.Remove(obj); _selected.Add(obj); });
    }

    public void RemoveSelectedObject(GraphicObject obj)
    {
      if (_selected.Contains(obj)) Change(() => _selected.Remove(obj));
    }

    public void ClearSelection()
    {
      if (_selected.Count > 0) Change(_selected.Clear);
    }

    private void Change(Action change)
    {
      GraphicObject[] old = _selected.ToArray();
      change();
      if (!old.SequenceEqual(_selected) && SelectionChanged != null)
        SelectionChanged(this, new SelectionChangedEventArgs(old, _selected.ToArray()));
    }

    public IEnumerator<GraphicObject> GetEnumerator() { return _selected.ToList().GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }

  /// <summary>The menu commands of a surface, by command id.</summary>
  internal sealed class DiagramMenuCommandService : IMenuCommandService
  {
    private readonly Dictionary<CommandID, MenuCommand> _commands = new Dictionary<CommandID, MenuCommand>();
    private readonly IServiceProvider _provider;

    public DiagramMenuCommandService(IServiceProvider provider) { _provider = provider; }

    public DesignerVerbCollection Verbs { get { return new DesignerVerbCollection(); } }
    public void AddCommand(MenuCommand command) { _commands[command.CommandID] = command; }
    public void RemoveCommand(MenuCommand command) { _commands.Remove(command.CommandID); }
    public void AddVerb(DesignerVerb verb) { }
    public void RemoveVerb(DesignerVerb verb) { }

    public MenuCommand FindCommand(CommandID commandID)
    {
      MenuCommand c;
      return commandID != null && _commands.TryGetValue(commandID, out c) ? c : null;
    }

    public bool GlobalInvoke(CommandID commandID)
    {
      MenuCommand c = FindCommand(commandID);
      if (c == null || !c.Enabled) return false;
      c.Invoke();
      return true;
    }

    public void ShowContextMenu(CommandID menuID, int x, int y)
    {
      IDiagrammerEditorService editor = (IDiagrammerEditorService)_provider.GetService(typeof(IDiagrammerEditorService));
      if (editor != null) editor.ShowContextMenu(menuID, x, y);
    }
  }

  /// <summary>The designer host of a surface: its components, services and undo transactions.</summary>
  public sealed class DiagramDesignerHost : IDesignerHost
  {
    private readonly DiagramDesignSurface _surface;
    private readonly Container _container = new Container();
    private readonly Stack<DesignerTransaction> _transactions = new Stack<DesignerTransaction>();

    internal DiagramDesignerHost(DiagramDesignSurface surface) { _surface = surface; }

    public bool CanUndo { get { return _surface.CanUndo; } }
    public bool CanRedo { get { return _surface.CanRedo; } }

    public IContainer Container { get { return _container; } }
    public bool InTransaction { get { return _transactions.Count > 0; } }
    public bool Loading { get { return false; } }
    public IComponent RootComponent { get { return _surface; } }
    public string RootComponentClassName { get { return _surface.GetType().FullName; } }
    public string TransactionDescription { get { return InTransaction ? _transactions.Peek().Description : null; } }

    public event EventHandler Activated, Deactivated, LoadComplete;
    public event DesignerTransactionCloseEventHandler TransactionClosed, TransactionClosing;
    public event EventHandler TransactionOpened, TransactionOpening;

    public void Activate() { if (Activated != null) Activated(this, EventArgs.Empty); }

    public IComponent CreateComponent(Type componentClass) { return CreateComponent(componentClass, null); }

    public IComponent CreateComponent(Type componentClass, string name)
    {
      IComponent c = (IComponent)Activator.CreateInstance(componentClass);
      _container.Add(c, name);
      return c;
    }

    public void DestroyComponent(IComponent component)
    {
      GraphicObject o = component as GraphicObject;
      if (o != null && o.Parent != null) o.Parent.Objects.Remove(o);
      _container.Remove(component);
    }

    public DesignerTransaction CreateTransaction() { return CreateTransaction(null); }

    public DesignerTransaction CreateTransaction(string description)
    {
      if (TransactionOpening != null) TransactionOpening(this, EventArgs.Empty);
      UndoTransaction t = new UndoTransaction(this, description);
      _transactions.Push(t);
      _surface.OpenUndoUnit();
      if (TransactionOpened != null) TransactionOpened(this, EventArgs.Empty);
      return t;
    }

    internal void Close(DesignerTransaction t, bool commit)
    {
      if (TransactionClosing != null) TransactionClosing(this, new DesignerTransactionCloseEventArgs(commit, _transactions.Count == 1));
      if (_transactions.Count > 0 && _transactions.Peek() == t) _transactions.Pop();
      _surface.CloseUndoUnit(commit);
      if (TransactionClosed != null) TransactionClosed(this, new DesignerTransactionCloseEventArgs(commit, _transactions.Count == 0));
    }

    public IDesigner GetDesigner(IComponent component) { return null; }
    public Type GetType(string typeName) { return Type.GetType(typeName); }

    public void AddService(Type serviceType, object serviceInstance) { _surface.ServiceContainer.AddService(serviceType, serviceInstance); }
    public void AddService(Type serviceType, object serviceInstance, bool promote) { _surface.ServiceContainer.AddService(serviceType, serviceInstance, promote); }
    public void AddService(Type serviceType, ServiceCreatorCallback callback) { _surface.ServiceContainer.AddService(serviceType, callback); }
    public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) { _surface.ServiceContainer.AddService(serviceType, callback, promote); }
    public void RemoveService(Type serviceType) { _surface.ServiceContainer.RemoveService(serviceType); }
    public void RemoveService(Type serviceType, bool promote) { _surface.ServiceContainer.RemoveService(serviceType, promote); }
    public object GetService(Type serviceType) { return _surface.ServiceContainer.GetService(serviceType); }

    private sealed class UndoTransaction : DesignerTransaction
    {
      private readonly DiagramDesignerHost _host;
      public UndoTransaction(DiagramDesignerHost host, string description) : base(description) { _host = host; }
      protected override void OnCommit() { _host.Close(this, true); }
      protected override void OnCancel() { _host.Close(this, false); }
    }
  }
}
