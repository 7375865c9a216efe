/*
 * Prepares Brep parts whose shape is stored in the shape catalog. For each index, the matching
 * ShapeItem is deleted and re-inserted under the shape-catalog lock. Start point, end point and
 * rotation are then set around the part setup that PartSolverInput performs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Catalogs;
using Tekla.Structures.CatalogInternal;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using GTLink.Catalog;

namespace GTLink.Tools
{
    internal class BrepSolverInput : PartSolverInput<Brep>
    {
        private bool _allEdgesVisible = false;

        public IList<ShapeItem> ShapeItems { get; set; }

        public IList<Tuple<Point, Point>> EndpointsCollection { get; set; }

        public IList<double?> Rotations { get; set; }

        /// <summary>
        /// One brep is made per profile or per endpoint pair, whichever list is longer.
        /// </summary>
        public override int Count => Math.Max(Profiles?.Count ?? 0, EndpointsCollection?.Count ?? 0);

        public bool AllEdgesVisible
        {
            get => _allEdgesVisible;
            set => _allEdgesVisible = value;
        }

        public override ModelObject NewModelObject() => new Brep
        {
            Position = { Depth = Position.DepthEnum.MIDDLE, Plane = Position.PlaneEnum.MIDDLE },
            CastUnitType = Part.CastUnitTypeEnum.CAST_IN_PLACE
        };

        protected override void PreModifyObject(int i, Brep brep)
        {
            // ShapeItems is indexed directly, so an index without a shape leaves the catalog
            // untouched.
            if (ShapeItems != null && ShapeItems.Count > i)
            {
                var shapeItem = ShapeItems[i];
                try
                {
                    lock (Locks.ShapeCatalogLock)
                    {
                        shapeItem.Delete();
                        // Brep normals are applied only when not all edges are to be shown.
                        if (!AllEdgesVisible)
                        {
                            ShapeHelper.ApplyBrepNormals(shapeItem);
                        }

                        // Geometric duplicates are allowed, so a shape with the same geometry as
                        // another catalog entry is still inserted.
                        ShapeHandler.InsertShapeAllowGeometricDuplicates(ref shapeItem);
                    }
                }
                catch (Exception e)
                {
                    throw new Exception($"Error when deleting and inserting ShapeItem: {e.Message}", e);
                }
            }

            if (EndpointsCollection != null && EndpointsCollection.Any())
            {
                Tuple<Point, Point> endpoints = EndpointsCollection.ElementAtOrLast(i);
                brep.StartPoint = endpoints.Item1;
                // A missing end point, or one equal to the start, would give a zero-length axis,
                // so the end is placed 1000 along X instead: start (2000,0,0) with no end gives
                // (3000,0,0).
                brep.EndPoint = (endpoints.Item2 == null || endpoints.Item1 == endpoints.Item2)
                    ? endpoints.Item1 + new Point(1000, 0, 0)
                    : endpoints.Item2;
            }
            else if (!brep.Identifier.IsValid())
            {
                // Only new breps get a default axis; existing ones keep their points when no
                // endpoints are given.
                brep.StartPoint = new Point(0, 0, 0);
                brep.EndPoint = new Point(1000, 0, 0);
            }

            // No Rotations list means rotation 0, while a null entry leaves rotation to the base
            // setup.
            double? rotation = Rotations != null && Rotations.Any() ? Rotations.ElementAtOrLast(i) : 0;
            if (rotation.HasValue)
            {
                // Rotation is reset to TOP with offset 0 before the base step runs, and the value
                // is added afterwards to whatever offset that step leaves: 0 plus 30 gives 30.
                brep.Position.Rotation = Position.RotationEnum.TOP;
                brep.Position.RotationOffset = 0;
            }

            base.PreModifyObject(i, brep);
            if (rotation.HasValue)
            {
                brep.Position.RotationOffset += rotation.Value;
            }
        }
    }
}
