/*
 * Prepares Tekla component-like objects (T derives from BaseComponent) from parallel per-index
 * input lists. Before each object is modified, PreModifyObject deletes an existing model instance
 * whose name or number no longer matches ComponentItem i. It then sets the new name and number and
 * loads an attribute file, using the standard attributes for objects not yet in the model. Last,
 * it overlays single values from Attributes. Subclasses run this step inside their own
 * PreModifyObject and add their specific inputs around it.
 */
using GTLink.Catalog;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;

namespace GTLink.Tools
{
    internal abstract class BaseComponentSolverInput<T> : SolverInput<T>, IBaseComponentSolverInput where T : BaseComponent, new()
    {
        public IList<ComponentItem> Items { get; set; }
        public IList<string> AttributeFiles { get; set; }

        private IList<Attributes> _attributes;
        public IList<Attributes> Attributes 
        {
            get => _attributes;
            // PhaseNumbers is recomputed each time a list is assigned here.
            set {
                _attributes = value;
                PhaseNumbers = ExtractPhaseNumbers(value);
            }
        } 


        public IList<Position> Positions { get; set; }

        public IList<Vector> UpVectors { get; set; }

        public IList<List<Point>> PointGroups { get; set; }

        public IList<ModelObject> MainObjects { get; set; }

        public IList<List<ModelObject>> SecondaryObjectGroups { get; set; }

        public IList<ComponentInput> ComponentInputs { get; set; }

        public override int Count => MainObjects?.Count ?? 0;


        public override ModelObject NewModelObject() => new T();

        public BaseComponentSolverInput()
        {
            _lockObject = Locks.ComponentInsertionLock;
        }

        protected override void PreModifyObject(int i, T component)
        {
            ComponentItem item = Items.ElementAtOrLast(i);
            // A Name that is not blank or a Number other than -1 marks a component that already
            // has an identity, while -1 with a blank name is treated as unset.
            if (!string.IsNullOrWhiteSpace(component.Name) || component.Number != -1)
            {
                if (component.Name != item.Name || component.Number != item.Number)
                {
                    // The old instance is deleted only when it can still be read back from the
                    // model with Select.
                    if (component.Identifier.IsValid() && component.Select())
                    {
                        component.Delete();
                    }
                }
            }

            component.Name = item.Name;
            component.Number = item.Number;
            // An attribute file for index i is tried first. When there are no files or loading
            // fails, an existing model instance keeps the values Select reads back, and only
            // objects not yet in the model get the standard attributes.
            if (AttributeFiles == null || !AttributeFiles.Any() || !component.LoadAttributesFromFile(AttributeFiles.ElementAtOrLast(i)))
            {
                if (!component.Identifier.IsValid() || !component.Select())
                {
                    component.LoadAttributesFromFile("standard");
                }
            }

            // Runs after the file is loaded, so single values in Attributes override the file's
            // values.
            ApplyAttributes(i, component);

            base.PreModifyObject(i, component);
        }

        protected override bool PostModifyObject(int i, T component)
        {
            // Re-reads the component from the model after the modify, before the base post-step
            // runs.
            component.Select();

            return base.PostModifyObject(i, component);
        }

        private void ApplyAttributes(int i, T component)
        {
            if (Attributes == null || !Attributes.Any())
            {
                return;
            }

            Attributes attributes = Attributes.ElementAtOrLast(i);

            ApplyAttributes(component, attributes);
        }

        /// <summary>
        /// Only string, int and double values are written; values of any other type are skipped
        /// without error.
        /// </summary>
        protected void ApplyAttributes(T component, Attributes attributes)
        {
            if (attributes == null)
            {
                return;
            }

            foreach (var pair in attributes)
            {
                var name = pair.Key;
                var type = pair.Value.GetType();

                if (type == typeof(string))
                {
                    component.SetAttribute(name, (string)pair.Value);
                }
                else if (type == typeof(int))
                {
                    component.SetAttribute(name, (int)pair.Value);
                }
                else if (type == typeof(double))
                {
                    component.SetAttribute(name, (double)pair.Value);
                }
            }
        }
    }
}
