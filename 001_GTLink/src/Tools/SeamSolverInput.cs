/*
 * Creates or updates one seam per index from a main part, secondary part groups, optional input
 * points, up vectors and attribute dictionaries. PreModifyObject deletes an existing seam when its
 * primary part or its set of secondary parts differs from the input. It then runs the shared base
 * step, sets direction and class, assigns parts, and sets the input polygon. The direction is
 * taken from attributes unless up vectors are given, and the zsuunta attribute turns it back to
 * attributes.
 */
using GTLink.Tools;
using Tekla.Structures.Model;
using System.Collections.Generic;
using System.Linq;

namespace GTLink.Tools
{
    class SeamSolverInput : BaseComponentSolverInput<Seam>
    {
        protected override void PreModifyObject(int i, Seam seam)
        {
            var parent = seam.GetPrimaryObject();
            var main_part = MainObjects.ElementAtOrLast(i);
            
            // If there is no parent or it differs from the new one, delete and recreate the seam
            if (parent == null || parent.Identifier.ID != main_part.Identifier.ID)
            {
                seam.Delete();
            }

            // If the secondaries are different
            var existing_secondaries = seam.GetSecondaryObjects().Cast<ModelObject>();

            var secondaries = new List<ModelObject>();
            if (SecondaryObjectGroups == null)
            {
                secondaries = new List<ModelObject>();
            }
            else if (MainObjects.Count > 1 && SecondaryObjectGroups.Count == 1 && SecondaryObjectGroups[0].Count > i)
            {
                secondaries.Add(SecondaryObjectGroups[0][i]);
            }
            else
            {
                if (SecondaryObjectGroups.Count > i)
                    secondaries.AddRange(SecondaryObjectGroups[i]);
            }

            // The parts are compared as sets of IDs, so a different order or a repeated part does
            // not cause the seam to be deleted.
            var existing_ids = new HashSet<int>(existing_secondaries.Select(o => o.Identifier.ID));
            
            if (!existing_ids.SetEquals(secondaries.Select(o => o.Identifier.ID)))
            {
                seam.Delete();
            }

            // This setting can be overwritten by ApplyUpDirectionAndClass, which runs after the
            // base step.
            if (AttributeFiles != null && AttributeFiles.Any())
            {
                seam.AutoDirectionType = Tekla.Structures.AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTES;
            }

            base.PreModifyObject(i, seam);
            
            // Runs after the base step, so its direction and class values are the last ones
            // written before the parts are assigned.
            ApplyUpDirectionAndClass(i, seam);

            seam.SetPrimaryObject(main_part);
            seam.SetSecondaryObjects(new System.Collections.ArrayList(secondaries));

            // The input polygon is set only when there is a point group for this index.
            if (PointGroups != null && PointGroups.Count > i)
            {
                seam.SetInputPolygon(new Polygon { Points = new System.Collections.ArrayList(PointGroups[i]) });
            }
        }

        protected override bool PostInsertObject(int i, Seam seam)
        {
            // Returns true whatever the base step returns.
            base.PostInsertObject(i, seam);
            return true;
        }

        /// <summary>
        /// Up vectors switch the seam to vector-based direction, and otherwise the direction comes
        /// from attributes. An int group_no sets Class. An int zsuunta forces attribute-based
        /// direction even when an up vector was applied. Values of other types are ignored.
        /// </summary>
        private void ApplyUpDirectionAndClass(int i, Seam seam)
        {
            if (UpVectors != null && UpVectors.Any())
            {
                seam.UpVector = UpVectors.ElementAtOrLast(i);
                seam.AutoDirectionType = Tekla.Structures.AutoDirectionTypeEnum.AUTODIR_VECTOR_BASED;
            }
            else
            {
                seam.AutoDirectionType = Tekla.Structures.AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTES;
            }

            if (Attributes == null || !Attributes.Any())
                return;

            Attributes? attr = Attributes.ElementAtOrLast(i);
            if (attr == null) return;

            if (attr.ContainsKey("group_no") && attr["group_no"] is int group_no)
            {
                seam.Class = group_no;
            }
            if (attr.ContainsKey("zsuunta") && attr["zsuunta"] is int zsuunta)
            {
                seam.AutoDirectionType = Tekla.Structures.AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTES;
            }

        }
    }
}
