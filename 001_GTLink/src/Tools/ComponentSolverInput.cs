/*
 * Builds the input of a Tekla Component from one of several per-index sources, and deletes the
 * model instance when its object inputs change. PreModifyObject first runs the shared name, number
 * and attribute setup. It then takes a ready ComponentInput, or assembles one from a main object,
 * secondary objects and points, in that order. ModelObjectInputsHaveChanged compares old and new
 * object inputs by identifier; when they differ, the component is deleted before the new input is
 * set. After modification, the component's main part is modified as well when it is itself a
 * BaseComponent.
 */
using GTLink.Catalog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class ComponentSolverInput : BaseComponentSolverInput<Component>
    {
        /// <summary>
        /// The first non-empty source decides the count, in this order: ComponentInputs,
        /// MainObjects, SecondaryObjectGroups, then PointGroups, which is counted even when it is
        /// empty.
        /// </summary>
        public override int Count
        {
            get
            {
                if (ComponentInputs != null && ComponentInputs.Any())
                {
                    return ComponentInputs.Count;
                }
                else if (MainObjects != null && MainObjects.Any())
                {
                    return MainObjects.Count;
                }
                else if (SecondaryObjectGroups != null && SecondaryObjectGroups.Any())
                {
                    return SecondaryObjectGroups.Count;
                }
                else if (PointGroups != null)
                {
                    return PointGroups.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        protected override void PreModifyObject(int i, Component component)
        {
            base.PreModifyObject(i, component);
            
            // For some reason, setting an empty component input doesn't delete the predefined objects, so we need to create a new one.
            ComponentInput newComponentInput = new ComponentInput();

            if (ComponentInputs != null && ComponentInputs.Any())
            {
                // Ready inputs are indexed directly; Count uses this list whenever it is
                // non-empty, so i stays in range.
                newComponentInput = ComponentInputs[i];
            }
            else
            {
                // If main object exists, add it to the component input
                if (MainObjects != null && MainObjects.Any())
                {
                    // Indexed directly: Count equals MainObjects.Count whenever ComponentInputs is
                    // empty and MainObjects is not.
                    newComponentInput.AddInputObject(MainObjects[i]);
                }
                
                // If secondary objects exists, add them to the component input
                if (SecondaryObjectGroups != null && SecondaryObjectGroups.Any())
                {
                    List<ModelObject> secondaries = SecondaryObjectGroups.ElementAtOrLast(i);
                    // One secondary becomes a single-object item and several become one sequence
                    // item; an empty group adds nothing.
                    if (secondaries.Count == 1)
                    {
                        newComponentInput.AddInputObject(secondaries[0]);
                    }
                    else if (secondaries.Count > 1)
                    {
                        newComponentInput.AddInputObjects(new ArrayList(secondaries));
                    }
                }

                // If points exists, add them to the component input
                if (PointGroups != null && PointGroups.Any())
                {
                    List<Point> positions = PointGroups.ElementAtOrLast(i);
                    // The number of points picks the input kind: one position, two positions, or a
                    // polygon for three or more, so four corners become one polygon item.
                    if (positions.Count == 1)
                    {
                        newComponentInput.AddOneInputPosition(positions[0]);
                    }
                    else if (positions.Count == 2)
                    {
                        newComponentInput.AddTwoInputPositions(positions[0], positions[1]);
                    }
                    else if (positions.Count > 2)
                    {
                        newComponentInput.AddInputPolygon(new Polygon { Points = new ArrayList(positions) });
                    }
                }
            }

            // Only object identifiers are compared, so a change in points alone does not delete
            // the component.
            if (ModelObjectInputsHaveChanged(component.GetComponentInput(), newComponentInput))
            {
                component.Delete();
            }

            component.SetComponentInput(newComponentInput);

            // Assigns the same lock that the constructor sets.
            _lockObject = Locks.ComponentInsertionLock;
        }

        protected override bool PostModifyObject(int i, Component component)
        {
            ModelObject mainObject = AssemblyHelper.GetComponentMainpart(component);

            // Component modify to BaseComponent, so it will send attrs to main parts
            if (mainObject is BaseComponent)
            {
                mainObject.Modify();
            }

            return base.PostModifyObject(i, component);
        }

        /// <summary>
        /// Walks the old input item by item and reports a change at the first position where the
        /// new input lacks an item of the same type or refers to other objects. Single items match
        /// by identifier; sequence items must have equal length and the same identifiers in the
        /// same order. Items of other types are not compared. A null or empty old input yields
        /// false, and extra new items are ignored: old [A] against new [A, B] counts as unchanged.
        /// </summary>
        private bool ModelObjectInputsHaveChanged(ComponentInput oldComponentInput, ComponentInput newComponentInput)
        {
            bool changed = false;

            List<InputItem> oldInput = oldComponentInput?.Cast<InputItem>().ToList();
            List<InputItem> newInput = newComponentInput?.Cast<InputItem>().ToList();
            if (oldInput != null && oldInput.Any())
            {
                for (int j = 0; j < oldInput.Count; j++)
                {
                    InputItem oldItem = oldInput[j];
                    InputItem.InputTypeEnum type = oldItem.GetInputType();

                    if (type == InputItem.InputTypeEnum.INPUT_1_OBJECT)  // SINGLE
                    {
                        if (newInput != null && newInput.Count > j && newInput[j].GetInputType() == type 
                            && (oldItem.GetData() as ModelObject).Identifier.ID == (newInput[j].GetData() as ModelObject).Identifier.ID)
                        {
                            continue;
                        }
                        else
                        {
                            changed = true;
                            break;
                        }
                    }
                    else if (type == InputItem.InputTypeEnum.INPUT_N_OBJECTS)  // SEQUENCE
                    {
                        if (newInput == null || newInput.Count <= j || newInput[j].GetInputType() != type)
                        {
                            changed = true;
                            break;
                        }

                        var oldInputObjects = (oldItem.GetData() as ArrayList).Cast<ModelObject>().ToList();
                        var newInputObjects = (newInput[j].GetData() as ArrayList).Cast<ModelObject>().ToList();

                        // Zip pairs objects by position, so [1, 2] against [2, 1] counts as
                        // changed.
                        if (oldInputObjects.Count == newInputObjects.Count &&
                            !oldInputObjects.Zip(newInputObjects, 
                                  (first, second) => { return first.Identifier.ID == second.Identifier.ID; })
                            .Contains(false))
                        {
                            continue;
                        }
                        else
                        {
                            changed = true;
                            break;
                        }
                    }
                }
            }
            
            return changed;
        }

        private List<ModelObject> GetInputObjects(ComponentInput input)
        {
            List<ModelObject> modelObjects = new List<ModelObject>();

            if (input == null)
            {
                return null;
            }

            foreach (InputItem item in input)
            {
                InputItem.InputTypeEnum type = item.GetInputType();

                switch (type)
                {
                    case InputItem.InputTypeEnum.INPUT_1_OBJECT: // SINGLE
                        ModelObject model = item.GetData() as ModelObject;
                        modelObjects.Add(model);
                        break;
                    case InputItem.InputTypeEnum.INPUT_N_OBJECTS: // SEQUENCE
                        IEnumerable<ModelObject> modelObjects1 = (item.GetData() as ArrayList).Cast<ModelObject>();
                        modelObjects.AddRange(modelObjects1);
                        break;
                }
            }
            return modelObjects;
        }

    }
}
