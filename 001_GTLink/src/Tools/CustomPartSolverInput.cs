/*
 * Prepares custom parts placed by two input points per index. After the shared component setup,
 * the part's Position comes from Positions when that list is non-empty; otherwise it is rebuilt
 * from attribute keys. The first two points of the matching point group become the input
 * positions.
 */
using GTLink.Catalog;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class CustomPartSolverInput : BaseComponentSolverInput<CustomPart>
    {
        /// <summary>
        /// One custom part is made per point group.
        /// </summary>
        public override int Count => PointGroups?.Count ?? 0;

        protected override void PreModifyObject(int i, CustomPart part)
        {
            base.PreModifyObject(i, part);

            ApplyPosition(i, part);

            // PointGroups is indexed directly. Points after the second are ignored, and fewer than
            // two leave the input positions as they are.
            if (PointGroups != null && PointGroups.Count > i && PointGroups[i].Count > 1)
            {
                part.SetInputPositions(PointGroups[i][0], PointGroups[i][1]);
            }
        }

        private void ApplyPosition(int i, CustomPart part)
        {
            if (Positions != null && Positions.Any())
            {
                // A null entry keeps the part's current position.
                Position position = Positions.ElementAtOrLast(i);
                if (position != null)
                {
                    part.Position = position;
                }
            }
            else if (Attributes != null && Attributes.Any())
            {
                Attributes attributes = Attributes.ElementAtOrLast(i);
                if (attributes != null)
                {
                    // A fresh Position replaces the previous one completely, so every field
                    // without a matching key gets Position's default, even when none of the keys
                    // is present.
                    var position = new Position();

                    // Enum fields are read only from int values and offsets only from double
                    // values, so an offset stored as the int 50 is ignored.
                    if (attributes.ContainsKey("AtDepth") && attributes["AtDepth"] is int)
                    {
                        position.Depth = (Position.DepthEnum)attributes["AtDepth"];
                    }

                    if (attributes.ContainsKey("Rotation") && attributes["Rotation"] is int)
                    {
                        position.Rotation = (Position.RotationEnum)attributes["Rotation"];
                    }

                    if (attributes.ContainsKey("OnPlane") && attributes["OnPlane"] is int)
                    {
                        position.Plane = (Position.PlaneEnum)attributes["OnPlane"];
                    }

                    if (attributes.ContainsKey("AtDepthValue") && attributes["AtDepthValue"] is double)
                    {
                        position.DepthOffset = (double)attributes["AtDepthValue"];
                    }

                    if (attributes.ContainsKey("RotationValue") && attributes["RotationValue"] is double)
                    {
                        position.RotationOffset = (double)attributes["RotationValue"];
                    }

                    if (attributes.ContainsKey("OnPlaneValue") && attributes["OnPlaneValue"] is double)
                    {
                        position.PlaneOffset = (double)attributes["OnPlaneValue"];
                    }

                    part.Position = position;
                }
            }
        }
    }
}
