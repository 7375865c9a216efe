/*
 * Converts Tekla model objects into Rhino geometry: meshes, breps, vertex lists, a planar boundary
 * surface for contour plates and closed polyline curves. GetMeshes and GetBreps walk the object
 * tree and hand single objects to GetMesh and GetBrep, which get solids or polymeshes through
 * GeometryHelper. Assemblies are read through a deduplicated set of their parts. Components are
 * either split into their children or merged into one geometry. Other objects are converted
 * themselves and, if asked, so are their children. Every recursive call passes includeCutObjects
 * as false, so boolean cuts below the object passed in are dropped.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Solid;
using Point = Tekla.Structures.Geometry3d.Point;
using Brep = Rhino.Geometry.Brep;

namespace GTLink.Tools
{
    static class GeometryTekla2Rhino
    {
        /// <summary>
        /// Returns meshes of the specified tekla model object. 
        /// </summary>
        public static List<Mesh> GetMeshes(ModelObject obj, Solid.SolidCreationTypeEnum creationType, bool splitComponents, bool recursive, bool includeCutObjects = true)
        {
            var meshes = new List<Mesh>();
            // A cut boolean is skipped only when includeCutObjects is false. Because child calls
            // always pass false, only a cut handed in directly with the default true is converted.
            if (obj is BooleanPart && (obj as BooleanPart).Type == BooleanPart.BooleanTypeEnum.BOOLEAN_CUT && !includeCutObjects)
            {
                return meshes;
            }

            if (obj is Assembly)
            {
                // GetAssemblyParts already flattens subassemblies, so each part appears once, and
                // each part is converted together with its own children (recursive true).
                foreach (var child in GetAssemblyParts(obj as Assembly))
                {
                    meshes.AddRange(GetMeshes(child, creationType, splitComponents, true, false));
                }
            }
            else if (obj is BaseComponent)
            {
                // When splitting, children are called with splitComponents true, so nested
                // components are split too. Otherwise GetMesh merges the whole component into a
                // single mesh.
                if (splitComponents)
                {
                    var childEnum = obj.GetChildren();
                    while (childEnum.MoveNext())
                    {
                        var mesh = GetMeshes(childEnum.Current, creationType, true, recursive, false);
                        meshes.AddRange(mesh);
                    }
                }
                else
                {
                    var mesh = GetMesh(obj, creationType);
                    if (mesh != null)
                    {
                        meshes.Add(mesh);
                    }
                }
            }
            else
            {
                // Parts and other plain objects give their own mesh first, then their children's
                // when recursive is set; the flags are passed down unchanged.
                var mesh = GetMesh(obj, creationType);
                if (mesh != null)
                {
                    meshes.Add(mesh);
                }
                if (recursive)
                {
                    var childEnum = obj.GetChildren();
                    while (childEnum.MoveNext())
                    {
                        var childMeshes = GetMeshes(childEnum.Current, creationType, splitComponents, recursive, false);
                        meshes.AddRange(childMeshes);
                    }
                }
            }
            return meshes;
        }

        /// <summary>
        /// Components merge the meshes of all their children into one Mesh. A component with no
        /// usable child returns an empty mesh rather than null, and GetMeshes still adds it to its
        /// list.
        /// </summary>
        public static Mesh GetMesh(ModelObject obj, Solid.SolidCreationTypeEnum creationType = Solid.SolidCreationTypeEnum.FITTED)
        {
            if (obj is BaseComponent)
            {
                var mesh = new Mesh();
                var childEnum = obj.GetChildren();
                while (childEnum.MoveNext())
                {
                    var childMesh = GetMesh(childEnum.Current, creationType);
                    // Null or invalid child meshes are left out so they are not appended into the
                    // merged mesh.
                    if (childMesh != null && childMesh.IsValid)
                    {
                        mesh.Append(childMesh);
                    }
                }
                return mesh;
            }
            else if (obj is SurfaceObject)
            {
                // Surface objects are converted from their polymesh, so creationType has no effect
                // on them.
                return GeometryHelper.GetRhinoMesh((obj as SurfaceObject).Polymesh);
            }
            else
            {
                return GeometryHelper.GetRhinoMesh(GeometryHelper.GetSolid(obj, creationType));
            }
        }

        /// <summary>
        /// Follows the same tree walk and flag handling as GetMeshes, producing breps instead.
        /// </summary>
        public static List<Brep> GetBreps(ModelObject obj, Solid.SolidCreationTypeEnum creationType, bool splitComponents, bool recursive, bool includeCutObjects = true)
        {
            var breps = new List<Brep>();
            if (obj is BooleanPart && (obj as BooleanPart).Type == BooleanPart.BooleanTypeEnum.BOOLEAN_CUT && !includeCutObjects)
            {
                return breps;
            }

            if (obj is Assembly)
            {
                foreach (var child in GetAssemblyParts(obj as Assembly))
                {
                    breps.AddRange(GetBreps(child, creationType, splitComponents, true, false));
                }
            }
            else if (obj is BaseComponent)
            {
                if (splitComponents)
                {
                    var childEnum = obj.GetChildren();
                    while (childEnum.MoveNext())
                    {
                        var brep = GetBreps(childEnum.Current, creationType, true, recursive, false);
                        breps.AddRange(brep);
                    }
                }
                else
                {
                    var brep = GetBrep(obj, creationType);
                    if (brep != null)
                    {
                        breps.Add(brep);
                    }
                }
            }
            else
            {
                var brep = GetBrep(obj, creationType);
                if (brep != null)
                {
                    breps.Add(brep);
                }
                if (recursive)
                {
                    var childEnum = obj.GetChildren();
                    while (childEnum.MoveNext())
                    {
                        // This runs only when recursive is true, so passing true here is the same
                        // as passing the flag.
                        var childMeshes = GetBreps(childEnum.Current, creationType, splitComponents, true, false);
                        breps.AddRange(childMeshes);
                    }
                }
            }
            return breps;
        }

        /// <summary>
        /// Like GetMesh, but Brep.Append gathers the component's valid child breps into one Brep,
        /// which may be empty.
        /// </summary>
        static Brep GetBrep(ModelObject obj, Solid.SolidCreationTypeEnum creationType)
        {
            if (obj is BaseComponent)
            {
                var brep = new Brep();
                var childEnum = obj.GetChildren();
                while (childEnum.MoveNext())
                {
                    var childBrep = GetBrep(childEnum.Current, creationType);
                    if (childBrep != null && childBrep.IsValid)
                    {
                        brep.Append(childBrep);
                    }
                }
                return brep;
            }
            else if (obj is SurfaceObject)
            {
                return GeometryHelper.GetRhinoBrep((obj as SurfaceObject).Polymesh);
            }
            else
            {
                return GeometryHelper.GetRhinoBrep(GeometryHelper.GetSolid(obj, creationType));
            }
        }

        /// <summary>
        /// Get all vertices of the model object.
        /// This may extract duplicates, if multiple Teklas Solid.Faces share vertices.
        /// </summary>
        public static IEnumerable<Point> GetVertices(ModelObject obj, Solid.SolidCreationTypeEnum creationType = Solid.SolidCreationTypeEnum.NORMAL, bool includeCutObjects = true)
        {
            // Takes no recursive flag. Assemblies and components always descend into their
            // children, while plain objects never do.
            var vertices = new List<Point>();
            if (obj is BooleanPart && (obj as BooleanPart).Type == BooleanPart.BooleanTypeEnum.BOOLEAN_CUT && !includeCutObjects)
            {
                return vertices;
            }

            if (obj is Assembly)
            {
                foreach (var child in GetAssemblyParts(obj as Assembly))
                {
                    // The third positional argument is includeCutObjects, so cut booleans inside
                    // the assembly are excluded.
                    vertices.AddRange(GetVertices(child, creationType, false));
                }
            }
            else if (obj is BaseComponent)
            {
                var childEnum = obj.GetChildren();
                while (childEnum.MoveNext())
                {
                    vertices.AddRange(GetVertices(childEnum.Current, creationType, false));
                }
            }
            else if (obj is SurfaceObject)
            {
                var polymesh = (obj as SurfaceObject).Polymesh;
                vertices.AddRange(polymesh.Vertices);
            }
            else
            {
                // A null solid contributes no vertices. A vertex is collected once for every loop
                // that contains it, which is why shared corners repeat.
                var solid = GeometryHelper.GetSolid(obj, creationType);
                if (solid != null)
                {
                    // Vertices in faces collection are duplicated (as long as Faces dont share same edge)
                    FaceEnumerator faceEnumerator = solid.GetFaceEnumerator();
                    while (faceEnumerator.MoveNext())
                    {
                        LoopEnumerator loopEnumerator = faceEnumerator.Current.GetLoopEnumerator();
                        while (loopEnumerator.MoveNext())
                        {
                            VertexEnumerator vertexEnum = loopEnumerator.Current.GetVertexEnumerator();
                            while (vertexEnum.MoveNext())
                            {
                                vertices.Add(vertexEnum.Current);
                            }
                        }
                    }
                }
            }
            return vertices;
        }

        static IList<ModelObject> GetAssemblyParts(Assembly ass)
        {
            // The list order follows the dictionary's enumeration, not the assembly's structure.
            return GetAssemblyPartsRecursive(ass).Values.ToList();
        }

        /// <summary>
        /// Returns the parts of the assembly and its subassemblies.
        /// Dictionary key uses tekla object identifier to ensure that distinct objects are returned in the dictionary.
        /// </summary>
        static Dictionary<Identifier, ModelObject> GetAssemblyPartsRecursive(Assembly ass)
        {
            // Keying by Identifier means a part reached through both an assembly and a subassembly
            // is stored once, and a later write simply replaces the same entry.
            var d = new Dictionary<Identifier, ModelObject>();
            var mainPart = ass.GetMainPart();
            if (mainPart != null)
            {
                d[mainPart.Identifier] = mainPart;
            }

            var secs = ass.GetSecondaries();
            foreach (ModelObject sec in secs)
            {
                // Null entries among the secondaries are skipped.
                if (sec != null)
                    d[sec.Identifier] = sec;
            }

            foreach (var subAss in ass.GetSubAssemblies())
            {
                // Each subassembly is cast to Assembly, and its parts are merged into this level's
                // dictionary.
                var subAssParts = GetAssemblyPartsRecursive((Assembly)subAss);
                foreach (var obj in subAssParts)
                {
                    d[obj.Key] = obj.Value;
                }
            }

            return d;
        }

        public static Brep GetBoundary(ContourPlate plate)
        {
            // Select reads the plate's current data from the model before its contour is used.
            plate.Select();
            var pts = plate.Contour.ContourPoints.Cast<Point>().Select(p => GeometryHelper.GetRhinoPoint(p)).ToList();
            var crv = new PolylineCurve(pts);

            // An open contour is closed by appending its first point, so four corners become five
            // polyline points.
            if (!crv.IsClosed)
            {
                pts.Add(pts.First());
                crv = new PolylineCurve(pts);
            }

            // Only the first planar brep is returned. If none can be built, the exception message
            // adds whichever diagnostics apply: the validity log and/or non-planarity.
            var breps = Brep.CreatePlanarBreps(crv, GeometryHelper.RhinoIsPlanarTolerance);
            if (breps == null || breps.Length == 0)
            {
                string msg = "Failed to extract brep surface from plate or slab.";

                var isValid = crv.IsValidWithLog(out string log);
                if (!isValid)
                {
                    msg += " Boundary is not valid (log: " + log + ").";
                }
                if (!crv.IsPlanar(GeometryHelper.RhinoIsPlanarTolerance))
                {
                    msg += " Boundary is not planar.";
                }

                throw new Exception(msg);
            }
            return breps[0];
        }

        /// <param name="seamPointDirection">rotate list of points so that the reference point (shifted) is adjusted to a point that is the closest in the provided direction.</param>
        public static PolylineCurve GetPolylineCurve(this IEnumerable<Point> teklaPoints, Vector seamPointDirection = null)
        {
            // Null or empty input gives null instead of a curve.
            if (teklaPoints == null || teklaPoints.Any() == false)
            {
                return null;
            }

            // A queue lets the point sequence be rotated by repeatedly moving the head to the
            // tail.
            var pts = new Queue<Point>(teklaPoints);
            if (seamPointDirection != null)
            {
                // Finds the seam index: the last point whose projection on the direction is within
                // 1.0 of the best projection so far. For direction (1,0,0) and x values 0, 10,
                // 9.5, 3, the loop sets rot to 0, then 1, then 2 (9.5 > 10 − 1), and 3 fails. So
                // near-ties favour later points. The direction is not normalised, so the tolerance
                // is measured in its units.
                var tolerance = 1.0;
                var index = 0;
                var rot = 0;

                var max = double.MinValue;
                foreach (var pt in pts)
                {
                    // Each point is treated as a vector from the origin, so the dot product
                    // measures how far the point lies along the direction.
                    var d = seamPointDirection.Dot(new Tekla.Structures.Geometry3d.Vector(pt));
                    if (d > max - tolerance)
                    {
                        max = Math.Max(d, max);
                        rot = index;
                    }
                    index++;
                }

                // Rotates left by rot so the chosen point becomes the start. In the example, 0,
                // 10, 9.5, 3 becomes 9.5, 3, 0, 10.
                for (int i = 0; i < rot; i++)
                {
                    pts.Enqueue(pts.Dequeue());
                }
            }

            var rhinoPts = pts.Select(p => GeometryHelper.GetRhinoPoint(p)).ToList();
            // The first point is always appended to close the curve, even if the input already
            // ends where it starts.
            rhinoPts.Add(rhinoPts.First());
            var crv = new PolylineCurve(rhinoPts);
            return crv;
        }
    }
}
