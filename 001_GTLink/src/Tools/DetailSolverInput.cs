/*
 * Prepares Tekla details attached to one primary object at a reference point. PreModifyObject
 * deletes the existing detail when its primary or its reference point changes. It switches to
 * attribute-file mode when attribute files are given and runs the shared component setup. It then
 * sets type, direction and class before assigning the primary and the reference point.
 */
using GTLink.Catalog;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class DetailSolverInput : BaseComponentSolverInput<Detail>
    {
        /// <summary>
        /// The longer of MainObjects and PointGroups sets the count, but without main objects the
        /// count is 0.
        /// </summary>
        public override int Count =>
            MainObjects != null && MainObjects.Any()
                ? (PointGroups != null && PointGroups.Count > MainObjects.Count
                    ? PointGroups.Count
                    : MainObjects.Count)
                : 0;

        protected override void PreModifyObject(int i, Detail detail)
        {
            // MainObjects is read without a null check; Count returns 0 when it is null or empty.
            ModelObject newPrimary = MainObjects.ElementAtOrLast(i);
            ModelObject primaryObject = detail.GetPrimaryObject();
            if (primaryObject == null || primaryObject.Identifier.ID != newPrimary.Identifier.ID)
            {
                detail.Delete();
            }

            if (AttributeFiles != null && AttributeFiles.Any())
            {
                // ApplyDetailTypeAndDirectionAndClass assigns AutoDirectionType again on every
                // path, so only the Code and Class set here can remain, and Class is still
                // replaced by an int group_no.
                detail.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTE_FILE;
                detail.Code = "CodeFromAttrFile";
                detail.Class = -100;
            }

            base.PreModifyObject(i, detail);

            // Must be after Delete because it sets many properties
            ApplyDetailTypeAndDirectionAndClass(i, detail);

            detail.SetPrimaryObject(newPrimary);

            if (PointGroups != null && PointGroups.Any())
            {
                Point newReferencePoint;
                // A single group holds one point per detail, indexed by i; with several groups,
                // each detail takes the first point of its own group. For PointGroups [[p0, p1,
                // p2]], detail 1 uses p1.
                if (PointGroups.Count == 1)
                {
                    newReferencePoint = PointGroups[0].ElementAtOrLast(i);
                }
                else
                {
                    newReferencePoint = PointGroups.ElementAtOrLast(i)[0];
                }

                // A moved reference point deletes the existing detail before the new point is set.
                if (detail.GetReferencePoint() != newReferencePoint)
                {
                    detail.Delete();
                }

                detail.SetReferencePoint(newReferencePoint);
            }
        }

        protected override bool PostInsertObject(int i, Detail detail)
        {
            // The base result is ignored, and insertion is always reported as successful.
            base.PostInsertObject(i, detail);

            return true;
        }

        private void ApplyDetailTypeAndDirectionAndClass(int i, Detail detail)
        {
            // Each call starts from INTERMEDIATE. Direction defaults to automatic detail direction
            // unless an up vector is given.
            detail.DetailType = DetailTypeEnum.INTERMEDIATE;
            if (UpVectors != null && UpVectors.Any())
            {
                detail.UpVector = UpVectors.ElementAtOrLast(i);
                detail.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_NA;
            }
            else
            {
                detail.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_DETAIL;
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

            // Only int values apply. zsuunta is checked last, so it overrides the direction chosen
            // from the up vector.
            if (attributes.ContainsKey("group_no") && attributes["group_no"] is int)
            {
                detail.Class = (int)attributes["group_no"];
            }

            if (attributes.ContainsKey("detail_type") && attributes["detail_type"] is int)
            {
                detail.DetailType = (DetailTypeEnum)attributes["detail_type"];
            }

            if (attributes.ContainsKey("position_type") && attributes["position_type"] is int)
            {
                detail.PositionType = (PositionTypeEnum)attributes["position_type"];
            }

            if (attributes.ContainsKey("zsuunta") && attributes["zsuunta"] is int)
            {
                detail.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTE_FILE;
            }
        }
    }
}
