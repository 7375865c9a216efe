// Stand-in for Tekla Structures' Picker: nobody picks in Tekla here, so each pick returns what the host was told
// the next pick returns (gh-host's `pick` line). With nothing queued the pick is cancelled, as when the user interrupts.
// A face is picked as a part and a point on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model.UI
{
    public class Picker
    {
        public enum PickPointEnum
        {
            PICK_ONE_POINT,
            PICK_TWO_POINTS,
            PICK_N_POINTS,
            PICK_LINE,
            PICK_POLYGON,
            PICK_TWO_DISTANCES
        }

        public enum PickObjectEnum
        {
            PICK_ONE_OBJECT,
            PICK_ONE_PART,
            PICK_ONE_WELD,
            PICK_ONE_BOLTGROUP,
            PICK_ONE_REINFORCEMENT
        }

        public enum PickObjectsEnum
        {
            PICK_N_OBJECTS,
            PICK_N_PARTS,
            PICK_N_WELDS,
            PICK_N_BOLTGROUPS,
            PICK_N_REINFORCEMENTS
        }

        public ArrayList PickPoints(PickPointEnum type, string prompt = "") =>
            new ArrayList(NextPick().OfType<Point>().ToList());

        public ModelObject PickObject(PickObjectEnum type, string prompt = "") =>
            PickedObjects().FirstOrDefault() ?? throw Interrupted();

        public ModelObjectEnumerator PickObjects(PickObjectsEnum type, string prompt = "") =>
            new ModelObjectEnumerator(PickedObjects());

        public PickInput PickFace(string prompt = "")
        {
            IList<object> picked = NextPick();
            var input = new PickInput();
            ModelObject part = picked.OfType<Identifier>().Select(StandIn.TeklaHost.Find).FirstOrDefault(o => o != null);
            if (part != null)
                input.Add(new InputItem(InputItem.InputTypeEnum.INPUT_PART, part));
            // A picked part's face at the picked point gives its outline
            List<Point> points = picked.OfType<Point>().ToList();
            if (part is Part picked3d && points.Count > 0)
                points = picked3d.Faces().FirstOrDefault(f => StandIn.PartGeometry.Holds(f, points[0])) ?? new List<Point>();
            input.Add(new InputItem(InputItem.InputTypeEnum.INPUT_3DPOLYGON, new ArrayList(points)));
            return input;
        }

        private static List<ModelObject> PickedObjects() =>
            NextPick().OfType<Identifier>().Select(StandIn.TeklaHost.Find).Where(o => o != null).ToList();

        private static IList<object> NextPick() => StandIn.TeklaHost.TakePick() ?? throw Interrupted();

        private static ApplicationException Interrupted() => new ApplicationException("User interrupt");
    }

    public class PickInput : IEnumerable
    {
        private readonly List<InputItem> _items = new List<InputItem>();

        internal void Add(InputItem item) => _items.Add(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
