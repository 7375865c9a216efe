/*
 * Prepares Tekla connections from one primary object and a group of secondary objects per index.
 * PreModifyObject deletes the existing connection when its primary or its set of secondaries
 * changed. It switches code and class to attribute-file mode when attribute files are given and
 * runs the shared component setup. It then applies up vector, class, position type and direction
 * before assigning the new primary and secondaries.
 */
using GTLink.Catalog;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class ConnectionSolverInput : BaseComponentSolverInput<Connection>
    {
        /// <summary>
        /// Count follows the longer of MainObjects and SecondaryObjectGroups, but is 0 without main
        /// objects.
        /// </summary>
        public override int Count =>
            MainObjects != null && MainObjects.Any()
                ? (SecondaryObjectGroups != null && SecondaryObjectGroups.Count > MainObjects.Count
                    ? SecondaryObjectGroups.Count
                    : MainObjects.Count)
                : 0;

        protected override void PreModifyObject(int i, Connection connection)
        {
            ModelObject primaryObject = connection.GetPrimaryObject();
            // MainObjects is read without a null check; Count returns 0 when it is null or empty.
            ModelObject newPrimary = MainObjects.ElementAtOrLast(i);
            if (primaryObject == null || primaryObject.Identifier.ID != newPrimary.Identifier.ID)
            {
                connection.Delete();
            }

            IEnumerable<ModelObject> oldSecondaries = connection.GetSecondaryObjects().Cast<ModelObject>();
            List<ModelObject> newSecondaries = SecondaryObjectGroups != null && SecondaryObjectGroups.Any()
                ? SecondaryObjectGroups.ElementAtOrLast(i)
                : new List<ModelObject>();

            // Secondaries are compared as sets of identifiers, so order and repeats do not matter:
            // old {3, 7} and new [7, 3] are equal.
            bool secondariesAreDifferent = !(new HashSet<int>(oldSecondaries.Select(o => o.Identifier.ID))
                .SetEquals(newSecondaries.Select(o => o.Identifier.ID)));
            if (secondariesAreDifferent)
            {
                connection.Delete();
            }

            if (AttributeFiles != null && AttributeFiles.Any())
            {
                connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTE_FILE;
                connection.Code = "CodeFromAttrFile";
                connection.Class = -100;
            }

            // The shared setup may delete the connection again when its name or number changed.
            base.PreModifyObject(i, connection);

            // Must be after Delete because it sets many properties
            ApplyPositionTypeAndDirectionAndClass(i, connection);

            connection.SetPrimaryObject(newPrimary);
            connection.SetSecondaryObjects(new ArrayList(newSecondaries));
        }

        protected override bool PostInsertObject(int i, Connection connection)
        {
            // The base result is ignored, and insertion is always reported as successful.
            base.PostInsertObject(i, connection);

            return true;
        }

        private void ApplyPositionTypeAndDirectionAndClass(int i, Connection connection)
        {
            // An explicit up vector turns automatic direction off.
            if (UpVectors != null && UpVectors.Any())
            {
                connection.UpVector = UpVectors.ElementAtOrLast(i);
                connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_NA;
            }

            if (Attributes == null || !Attributes.Any())
            {
                return;
            }

            Attributes attributes = Attributes.ElementAtOrLast(i);
            if (attributes == null)
            {
                return;
            }

            // Only int values count. zsuunta is checked last, so it switches direction back to the
            // attribute file even after an up vector has been set.
            if (attributes.ContainsKey("group_no") && attributes["group_no"] is int)
            {
                connection.Class = (int)attributes["group_no"];
            }

            if (attributes.ContainsKey("position_type") && attributes["position_type"] is int)
            {
                connection.PositionType = (PositionTypeEnum)attributes["position_type"];
            }

            if (attributes.ContainsKey("zsuunta") && attributes["zsuunta"] is int)
            {
                connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTE_FILE;
            }
        }
    }
}
