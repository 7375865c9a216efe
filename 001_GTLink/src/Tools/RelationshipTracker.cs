using Grasshopper.Kernel;
using GTLink.Components;
using System.Collections.Generic;

namespace GTLink.Tools
{
  /// <summary>
  /// Tracker for relationships between Grasshopper components, used for identifying and managing MO relationships.
  /// </summary>
  internal class RelationshipTracker
  {
    private GH_Document _ghDocument;
    private IGH_Component _component;
    private HashSet<IGH_Component> _visitedParentComponents;
    private HashSet<IGH_Component> _visitedChildComponents;

    private HashSet<CreateModelObjectComponent> _parentModelObjectComponents;
    private HashSet<CreateModelObjectComponent> _childModelObjectComponents;

    public HashSet<CreateModelObjectComponent> ParentModelObjectComponents => _parentModelObjectComponents;

    public HashSet<CreateModelObjectComponent> ChildModelObjectComponents => _childModelObjectComponents;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelationshipTracker"/> class for a given Grasshopper component.
    /// </summary>
    /// <param name="component">The Grasshopper component to track.</param>
    public RelationshipTracker(IGH_Component component)
    {
      _component = component;
      _parentModelObjectComponents = new HashSet<CreateModelObjectComponent>();
      _childModelObjectComponents = new HashSet<CreateModelObjectComponent>();
    }

    /// <summary>
    /// Updates the list of parent CreateModelObjectComponents for the tracked component.
    /// </summary>
    public void UpdateParents()
    {
      // The document is looked up on each update, so the walk uses whichever document holds the
      // component at that time.
      _ghDocument = _component.OnPingDocument();
      _parentModelObjectComponents.Clear();
      // A fresh visited set is needed for each update; reusing the old one would stop the walk at
      // components seen last time and leave the result empty.
      _visitedParentComponents = new HashSet<IGH_Component>();
      GetMOParentRecursive(_component);
    }

    /// <summary>
    /// Recursively identifies and collects parent CreateModelObjectComponents for a given component.
    /// </summary>
    /// <param name="component">The Grasshopper component to start identifying parent components from.</param>
    private void GetMOParentRecursive(IGH_Component component)
    {
      foreach (var input in component.Params.Input) GetMOParentRecursive(input);
    }

    /// <summary>
    /// Recursively identifies and collects parent CreateModelObjectComponents for a given parameter.
    /// </summary>
    /// <param name="param">The Grasshopper parameter to start identifying parent CreateModelObjectComponents from.</param>
    private void GetMOParentRecursive(IGH_Param param)
    {
      foreach (var source in param.Sources)
      {
        // GetTopLevel maps a component's parameter to its owning component. FindComponent returns
        // null when the top-level object is a standalone parameter, so the walk passes through
        // that parameter's own sources.
        var sourceComponent = _ghDocument.FindComponent(source.Attributes.GetTopLevel.DocObject.InstanceGuid);
        if (sourceComponent is null) GetMOParentRecursive(source);
        else
        {
          // Add returns false for a component already reached, so a component fed by several paths
          // is expanded only once.
          if (_visitedParentComponents.Add(sourceComponent))
          {
            if (sourceComponent is CreateModelObjectComponent)
              _parentModelObjectComponents.Add(sourceComponent as CreateModelObjectComponent);
            // The walk keeps going past a CreateModelObjectComponent, so model objects further
            // upstream are collected as well as the nearest ones.
            GetMOParentRecursive(sourceComponent);
          }
        }
      }
    }

    /// <summary>
    /// Updates the list of children CreateModelObjectComponents for the tracked component.
    /// </summary>
    public void UpdateChildren()
    {
      _ghDocument = _component.OnPingDocument();
      _childModelObjectComponents.Clear();
      _visitedChildComponents = new HashSet<IGH_Component>();
      GetMOChildrenRecursive(_component);
    }

    /// <summary>
    /// Recursively identifies and collects children CreateModelObjectComponents for a given component.
    /// </summary>
    /// <param name="component">The Grasshopper component to start identifying children components from.</param>
    private void GetMOChildrenRecursive(IGH_Component component)
    {
      foreach (var output in component.Params.Output) GetMOChildrenRecursive(output);
    }

    /// <summary>
    /// Recursively identifies and collects children CreateModelObjectComponents for a given parameter.
    /// </summary>
    /// <param name="param">The Grasshopper parameter to start identifying children CreateModelObjectComponents from.</param>
    private void GetMOChildrenRecursive(IGH_Param param)
    {
      foreach (var recipient in param.Recipients)
      {
        // Standalone parameters have no owning component, so the walk passes through to their
        // recipients, as for parents.
        var recipientComponent = _ghDocument.FindComponent(recipient.Attributes.GetTopLevel.DocObject.InstanceGuid);
        if (recipientComponent is null) GetMOChildrenRecursive(recipient);
        else
        {
          // Each recipient component is expanded only once, even when reached through several
          // outputs.
          if (_visitedChildComponents.Add(recipientComponent))
          {
            if (recipientComponent is CreateModelObjectComponent)
              _childModelObjectComponents.Add(recipientComponent as CreateModelObjectComponent);
            GetMOChildrenRecursive(recipientComponent);
          }
        }
      }
    }
  }
}
