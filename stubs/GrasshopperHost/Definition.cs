// gh-host: runs a definition, a line at a time, the way a user builds and runs one in Grasshopper (see the README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Tekla.Structures.StandIn;

namespace GrasshopperHost
{
    public class Definition
    {
        private readonly TextWriter _output;
        private readonly GH_Document _document = new GH_Document();
        private readonly Dictionary<string, IGH_DocumentObject> _objects = new Dictionary<string, IGH_DocumentObject>();
        private string _dialogAnswer;
        private readonly HashSet<Form> _answered = new HashSet<Form>();

        public Definition(TextWriter output)
        {
            _output = output;
            Instances.ActiveCanvas.Document = _document;
            var messageBoxes = new System.Windows.Forms.Timer { Interval = 50 };
            messageBoxes.Tick += (s, e) => AnswerMessageBoxes();
            messageBoxes.Start();
        }

        /// <summary>The user reads each message box the plug-in shows and presses OK.</summary>
        private void AnswerMessageBoxes()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                FieldInfo text = MessageBoxText(form);
                if (text == null)
                    AnswerDialog(form);
                else if (!form.InvokeRequired || _answered.Add(form))
                {
                    _output.WriteLine($"message: {form.Text}: {text.GetValue(form)}");
                    // A box shown on a thread of its own (the loader's warnings) is answered on that thread.
                    if (form.InvokeRequired)
                        form.BeginInvoke((Action)(() => form.DialogResult = DialogResult.OK));
                    else
                        form.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Before the definition the user answers the boxes shown as the plug-ins loaded (the loader's warning runs on a
        /// thread of its own; Mono's X11 layer may crash when it still runs while the definition opens a dialog).
        /// </summary>
        private void AnswerStartMessageBoxes()
        {
            var quiet = System.Diagnostics.Stopwatch.StartNew();
            var limit = System.Diagnostics.Stopwatch.StartNew();
            while (quiet.ElapsedMilliseconds < 500 && limit.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
                if (Application.OpenForms.Cast<Form>().ToList().Any(f => MessageBoxText(f) != null))
                    quiet.Restart();
            }
        }

        /// <summary>The text field of Mono's message box form; null for any other form.</summary>
        private static FieldInfo MessageBoxText(Form form) =>
            form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// The user reads a dialog of the link (its title and its list), picks the list item the definition named
        /// (`dialog`), or types the text when the list has none, and presses OK.
        /// </summary>
        private void AnswerDialog(Form form)
        {
            if (!form.Modal || !form.Visible || form.AcceptButton == null)
                return;
            List<Control> controls = Descendants(form).ToList();
            ListBox list = controls.OfType<ListBox>().FirstOrDefault();
            _output.WriteLine($"dialog: {form.Text}" + (list == null ? "" : ": " + string.Join("; ", list.Items.Cast<object>())));
            int index = _dialogAnswer == null ? -1 : list?.FindStringExact(_dialogAnswer) ?? -1;
            if (index >= 0)
            {
                list.ClearSelected();
                list.SetSelected(index, true);
            }
            else if (_dialogAnswer != null && controls.OfType<TextBox>().FirstOrDefault() is TextBox box)
                box.Text = _dialogAnswer;
            _dialogAnswer = null;
            form.DialogResult = DialogResult.OK;
        }

        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>Runs every line; false when a line could not be carried out.</summary>
        public bool Run(TextReader lines)
        {
            AnswerStartMessageBoxes();
            string line;
            int number = 0;
            while ((line = lines.ReadLine()) != null)
            {
                number++;
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                try
                {
                    RunLine(line);
                }
                catch (Exception ex)
                {
                    _output.WriteLine($"line {number}: {line}: {(ex is TargetInvocationException ? ex.InnerException : ex).Message}");
                    return false;
                }
            }
            return true;
        }

        public void RunLine(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tekla": PrintTekla(); return;
                case "solve": Solve(); return;
                case "menu":
                    string status = Instances.DocumentEditor.StatusBarText;
                    List<IGH_DocumentObject> before = _document.Objects.ToList();
                    Act(() => ClickMenu(rest));
                    if (Instances.DocumentEditor.StatusBarText != status)
                        _output.WriteLine("status: " + Instances.DocumentEditor.StatusBarText);
                    PrintPlaced(before);
                    return;
                case "dblclick":
                    before = _document.Objects.ToList();
                    Act(() => { if (_objects.ContainsKey(rest)) DoubleClick(Find(rest)); else DoubleClickGrip(AnyParam(rest)); });
                    PrintPlaced(before);
                    return;
                case "dialog": _dialogAnswer = rest; return;
                case "pick": TeklaHost.QueuePick(Values.Split(rest).Select(Values.ParseTekla)); return;
                case "select": TeklaHost.SetSelection(Values.Split(rest).Select(Values.ParseTekla).Cast<Tekla.Structures.Identifier>()); return;
            }
            int wire = line.IndexOf("<-", StringComparison.Ordinal);
            if (wire > 0 && !line.Substring(0, wire).Contains("=")) // not a vector such as <-1,0,0> in a value
            {
                Input(line.Substring(0, wire).Trim()).AddSource(Output(line.Substring(wire + 2).Trim()));
                return;
            }
            int assign = line.IndexOf('=');
            if (assign <= 0)
                throw new InvalidOperationException("not a definition line");
            string target = line.Substring(0, assign).Trim();
            string value = line.Substring(assign + 1).Trim();
            if (target.Contains("."))
                SetPersistentData(Input(target), value);
            else
                Place(target, value);
        }

        private void Place(string name, string objectName)
        {
            // An older definition names an object by its component GUID: "{0a804aee-...}"
            Guid.TryParse(objectName, out Guid guid);
            List<GH_ObjectProxy> proxies = Instances.ComponentServer.ObjectProxies
                .Where(p => p.Name == objectName || p.NickName == objectName || p.Guid == guid && guid != Guid.Empty).ToList();
            if (proxies.Count == 0)
                throw new InvalidOperationException($"no component or parameter named {objectName}");
            // Like the component tabs, the current object comes before the hidden (obsolete) ones of the same name
            IGH_DocumentObject placed = proxies.Select(p => p.CreateInstance())
                .OrderBy(o => o is GH_DocumentObject d && d.Exposure.HasFlag(GH_Exposure.hidden) ? 1 : 0).First();
            // Each new object goes below the others on the canvas
            placed.Attributes.Pivot = new PointF(0, _document.Objects.Select(o => o.Attributes.Bounds.Bottom + 20).DefaultIfEmpty(0).Max());
            placed.Attributes.PerformLayout();
            _document.AddObject(placed, false);
            _objects[name] = placed;
        }

        private IGH_DocumentObject Find(string name) =>
            _objects.TryGetValue(name, out IGH_DocumentObject found) ? found : throw new InvalidOperationException($"nothing is named {name}");

        /// <summary>An input: "x.Input" of a component, or a parameter placed on its own.</summary>
        private IGH_Param Input(string reference) => Param(reference, true);

        private IGH_Param Output(string reference) => Param(reference, false);

        /// <summary>An input, else an output, of a placed object (a menu or a double-click on it).</summary>
        private IGH_Param AnyParam(string reference)
        {
            try
            {
                return Input(reference);
            }
            catch (InvalidOperationException)
            {
                return Output(reference);
            }
        }

        /// <summary>A parameter as definition lines name it: "x.Input", or "x" when it stands on its own.</summary>
        private string Reference(IGH_Param param)
        {
            IGH_DocumentObject top = param.Attributes.GetTopLevel.DocObject;
            string owner = _objects.FirstOrDefault(o => o.Value == top).Key ?? top.Name;
            return top == param ? owner : owner + "." + param.Name;
        }

        /// <summary>Prints the objects the link placed itself (a default source ...) and their wires.</summary>
        private void PrintPlaced(List<IGH_DocumentObject> before)
        {
            foreach (IGH_DocumentObject placed in _document.Objects.Except(before))
            {
                IEnumerable<IGH_Param> parameters = placed is IGH_Component c ? c.Params : (IEnumerable<IGH_Param>)new[] { (IGH_Param)placed };
                _output.WriteLine($"placed {placed.Name}: " + string.Join(", ", parameters.SelectMany(p =>
                    p.Recipients.Select(r => $"{Reference(r)} <- {Reference(p)}").Concat(p.Sources.Select(s => $"{Reference(p)} <- {Reference(s)}")))));
            }
        }

        private IGH_Param Param(string reference, bool input)
        {
            int dot = reference.IndexOf('.');
            IGH_DocumentObject owner = Find(dot < 0 ? reference : reference.Substring(0, dot));
            if (owner is IGH_Param param && dot < 0)
                return param;
            if (!(owner is IGH_Component component) || dot < 0)
                throw new InvalidOperationException($"{reference} is not a parameter");
            string name = reference.Substring(dot + 1).Trim();
            List<IGH_Param> side = input ? component.Params.Input : component.Params.Output;
            return side.FirstOrDefault(p => p.Name == name) ?? side.FirstOrDefault(p => p.NickName == name)
                ?? throw new InvalidOperationException($"{reference}: no {(input ? "input" : "output")} named {name}");
        }

        /// <summary>Sets the persistent data of an input: ';' separates items, '|' starts the next branch.</summary>
        private static void SetPersistentData(IGH_Param param, string text)
        {
            Type persistent = param.GetType();
            while (persistent != null && !(persistent.IsGenericType && persistent.GetGenericTypeDefinition() == typeof(GH_PersistentParam<>)))
                persistent = persistent.BaseType;
            if (persistent == null)
                throw new InvalidOperationException($"{param.Name} takes no persistent data");
            Type gooType = persistent.GetGenericArguments()[0];
            object data = persistent.GetProperty("PersistentData").GetValue(param);
            ((IGH_Structure)data).Clear();
            MethodInfo append = data.GetType().GetMethod("Append", new[] { gooType, typeof(GH_Path) });
            // The parameter's own cast comes first, as for data flowing in (an enum input reads the value's name)
            MethodInfo preferred = persistent.GetMethod("PreferredCast", BindingFlags.NonPublic | BindingFlags.Instance);
            string[] branches = text.Length == 0 ? new string[0] : text.Split('|');
            for (int b = 0; b < branches.Length; b++)
                foreach (string item in Values.Split(branches[b]))
                    append.Invoke(data, new object[] { Values.ToGoo(Values.Parse(item), gooType,
                        v => (IGH_Goo)preferred.Invoke(param, new object[] { v })), new GH_Path(b) });
            param.ExpireSolution(false);
        }

        private void Solve()
        {
            Act(() => _document.NewSolution(false));
            foreach (KeyValuePair<string, IGH_DocumentObject> named in _objects)
            {
                _output.WriteLine($"{named.Key} ({named.Value.Name}){(named.Value.Attributes.Selected ? " selected" : "")}:");
                IEnumerable<IGH_Param> outputs = named.Value is IGH_Component c ? (IEnumerable<IGH_Param>)c.Params.Output
                    : new[] { (IGH_Param)named.Value };
                foreach (IGH_Param param in outputs)
                    foreach (GH_Path path in param.VolatileData.Paths)
                        _output.WriteLine($"  {param.Name} {path}: " +
                            string.Join("; ", param.VolatileData.get_Branch(path).Cast<object>().Select(Format)));
                if (named.Value is GH_ValueList list)
                    _output.WriteLine("  items: " + string.Join("; ", list.ListItems.Select(i => i.Name)));
                // A component shows the messages of its inputs (a failed conversion) with its own
                IEnumerable<IGH_ActiveObject> shown = named.Value is IGH_Component withInputs ? withInputs.Params.Input.Cast<IGH_ActiveObject>() : Enumerable.Empty<IGH_ActiveObject>();
                if (named.Value is IGH_ActiveObject active)
                    foreach (GH_RuntimeMessageLevel level in new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Remark, GH_RuntimeMessageLevel.Blank })
                        foreach (string message in shown.Append(active).SelectMany(o => o.RuntimeMessages(level)))
                            _output.WriteLine($"  {level.ToString().ToLowerInvariant()}: {message}");
            }
        }

        /// <summary>An output item as the user reads it: Tekla objects by type and ID, curves by their ends (polylines by their
        /// points), breps by whether they are closed and their bounding box, boxes by centre and size.</summary>
        private static string Format(object item)
        {
            object value = item is IGH_Goo goo ? goo.ScriptVariable() : item;
            switch (value)
            {
                case Tekla.Structures.Model.ModelObject modelObject:
                    return $"{modelObject.GetType().Name} {modelObject.Identifier.ID}";
                case Rhino.Geometry.PolylineCurve polyline:
                    return $"{polyline.GetType().Name} {string.Join("-", polyline.ToPolyline().Select(p => Format(p)))}";
                case Rhino.Geometry.Curve curve:
                    return $"{curve.GetType().Name} {Format(curve.PointAtStart)}-{Format(curve.PointAtEnd)}";
                case Rhino.Geometry.Brep brep:
                    Rhino.Geometry.BoundingBox bounds = brep.GetBoundingBox(true);
                    return $"{(brep.IsSolid ? "Closed" : "Open")} Brep {Format(bounds.Min)}-{Format(bounds.Max)}";
                case Rhino.Geometry.Box box:
                    return FormattableString.Invariant($"{item} {box.X.Length:0.###} x {box.Y.Length:0.###} x {box.Z.Length:0.###}");
                case Rhino.Geometry.Point3d point:
                    return FormattableString.Invariant($"({point.X:0.###},{point.Y:0.###},{point.Z:0.###})");
                default:
                    return item?.ToString().Replace("\n", " ") ?? "<null>";
            }
        }

        /// <summary>Clicks a context-menu item of a placed object, or an item of the main menu ('>' between levels).</summary>
        private void ClickMenu(string text)
        {
            int equals = text.IndexOf('=');
            if (equals > 0)
            {
                SetScroller(text.Substring(0, equals).Trim(), text.Substring(equals + 1).Trim());
                return;
            }
            ToolStripMenuItem item = MenuItem(text);
            if (!item.Enabled)
                throw new InvalidOperationException($"the menu item {item.Text} is disabled");
            bool wasChecked = item.Checked;
            item.PerformClick();
            // The check mark the user sees the next time the menu opens
            bool isChecked = MenuItem(text).Checked;
            if (isChecked != wasChecked)
                _output.WriteLine($"{item.Text}: {(isChecked ? "checked" : "unchecked")}");
        }

        /// <summary>Sets the number scroller with that prefix in a placed object's context menu ("b Tolerance = 5").</summary>
        private void SetScroller(string text, string value)
        {
            string[] words = text.Split(new[] { ' ' }, 2);
            var menu = new ContextMenuStrip();
            Find(words[0]).AppendMenuItems(menu);
            var scroller = menu.Items.OfType<ToolStripControlHost>().Select(h => h.Control).OfType<Grasshopper.GUI.Base.GH_DigitScroller>()
                .FirstOrDefault(s => words.Length == 2 && s.Prefix == words[1].Trim()) ?? throw new InvalidOperationException($"the menu has no scroller {text}");
            scroller.Value = decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        private ToolStripMenuItem MenuItem(string text)
        {
            string[] words = text.Split(' ');
            ToolStripItemCollection items;
            string[] path;
            // The longest start of the text that names a placed object or one of its parameters
            int n = words.Length - 1;
            IGH_DocumentObject owner = null;
            while (n > 0 && (owner = MenuOwner(string.Join(" ", words.Take(n)))) == null)
                n--;
            if (owner != null)
            {
                var menu = new ContextMenuStrip();
                owner.AppendMenuItems(menu);
                items = menu.Items;
                path = string.Join(" ", words.Skip(n)).Split('>');
            }
            else
            {
                path = text.Split('>');
                var stopwatch = Stopwatch.StartNew();
                ToolStripMenuItem top;
                while ((top = MainMenuItem(path[0].Trim())) == null && stopwatch.Elapsed < TimeSpan.FromSeconds(30))
                    Pump();
                items = (top ?? throw new InvalidOperationException($"the main menu has no {path[0].Trim()}")).DropDownItems;
                // Opening the menu, as a user does before clicking in it
                typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(top, new object[] { EventArgs.Empty });
                path = path.Skip(1).ToArray();
            }
            ToolStripMenuItem item = null;
            foreach (string level in path.Select(p => p.Trim()))
            {
                item = items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == level)
                    ?? items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text.StartsWith(level))
                    ?? throw new InvalidOperationException($"the menu has no item {level}; its items: " +
                        string.Join(", ", items.OfType<ToolStripMenuItem>().Select(i => i.Text)));
                items = item.DropDownItems;
            }
            return item ?? throw new InvalidOperationException("no menu item given");
        }

        private IGH_DocumentObject MenuOwner(string reference)
        {
            if (_objects.TryGetValue(reference, out IGH_DocumentObject owner))
                return owner;
            try
            {
                return reference.Contains(".") ? AnyParam(reference) : null;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        private static ToolStripMenuItem MainMenuItem(string text) =>
            Instances.DocumentEditor.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                .FirstOrDefault(i => i.Text == text || i.Text.StartsWith(text + " "));

        private static void DoubleClick(IGH_DocumentObject owner)
        {
            if (owner.Attributes == null)
                owner.CreateAttributes();
            // On the middle of the object, where a user double-clicks it
            RectangleF bounds = owner.Attributes.Bounds;
            owner.Attributes.RespondToMouseDoubleClick(Instances.ActiveCanvas,
                new GH_CanvasMouseEvent(new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2)));
        }

        /// <summary>
        /// Double-clicks a parameter's grip: the canvas window gets the mouse message at the grip, as from the user
        /// (through Mono's window system, which hands it to every window hooked on the canvas).
        /// </summary>
        private static void DoubleClickGrip(IGH_Param param)
        {
            // The user double-clicks once the window is up with the plug-ins' menus
            var stopwatch = Stopwatch.StartNew();
            while (Instances.DocumentEditor.MainMenuStrip.Items.Count == 0 && stopwatch.Elapsed < TimeSpan.FromSeconds(30))
                Pump();
            Pump();
            param.Attributes.GetTopLevel.PerformLayout();
            GH_Canvas canvas = Instances.ActiveCanvas;
            // Just inside the object, next to the grip on its edge, where a user double-clicks
            bool output = param.Kind == GH_ParamKind.output;
            PointF edge = output ? param.Attributes.OutputGrip : param.Attributes.InputGrip;
            PointF grip = canvas.Viewport.ProjectPoint(new PointF(edge.X + (output ? -2 : 2), edge.Y));
            Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            xplatUI.GetMethod("SendMessage", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
                .Invoke(null, new object[] { canvas.Handle, Enum.ToObject(msg, 0x0203), IntPtr.Zero, (IntPtr)(((int)grip.Y << 16) | ((int)grip.X & 0xFFFF)) });
        }

        /// <summary>
        /// Does what a line asks, then runs the document until no solution is scheduled and no background work of the
        /// components is left (no more threads busy than before),
        /// pumping the editor's messages meanwhile (the components call back through it).
        /// </summary>
        private void Act(Action action)
        {
            int busyBefore = BusyPoolThreads();
            action();
            var stopwatch = Stopwatch.StartNew();
            int quiet = 0;
            while (quiet < 10 && stopwatch.Elapsed < TimeSpan.FromMinutes(2))
            {
                Pump();
                bool busy = BusyPoolThreads() > busyBefore;
                if (_document.HasScheduledSolution)
                {
                    _document.RunScheduledSolution();
                    busy = true;
                }
                quiet = busy ? 0 : quiet + 1;
                Thread.Sleep(10);
            }
            if (quiet < 10)
                _output.WriteLine($"gh-host: still busy after 2 minutes ({BusyPoolThreads() - busyBefore} more threads busy)");
        }

        private static void Pump() => Application.DoEvents();

        private static int BusyPoolThreads()
        {
            ThreadPool.GetMaxThreads(out int max, out _);
            ThreadPool.GetAvailableThreads(out int available, out _);
            return max - available;
        }

        private void PrintTekla()
        {
            if (!TeklaHost.IsModelOpen)
            {
                _output.WriteLine("tekla: no model open");
                return;
            }
            IList<Tekla.Structures.Model.ModelObject> objects = TeklaHost.Objects;
            _output.WriteLine($"tekla: {objects.Count} objects");
            foreach (Tekla.Structures.Model.ModelObject modelObject in objects)
                _output.WriteLine("  " + TeklaHost.Describe(modelObject));
            foreach (var section in new[] { ("base points", TeklaHost.BasePoints()), ("views show", Views.Shown()), ("catalog adds", TeklaHost.CatalogAdditions()) }.Where(s => s.Item2.Count > 0))
                _output.WriteLine($"{section.Item1}: {section.Item2.Count}\n  " + string.Join("\n  ", section.Item2));
            if (TeklaHost.WorkPlane() != null)
                _output.WriteLine("work plane: " + TeklaHost.WorkPlane());
        }
    }
}
