/*
 * Builds user-defined attribute (UDA) collections from parallel lists of names, values and
 * optional value types, and outputs them as a list of Attributes objects. A right-click toggle
 * chooses between one combined collection and a separate collection per entry. The toggle is saved
 * with the document, restored on load and shown as the component message. SolveInstance validates
 * each name, converts each value to the requested type (or infers a number from text), turns dates
 * into integer seconds from AttributesIO.DATETIME_EPOCH, and stops at the first name or conversion
 * error.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Properties;
using GTLink.Tools;
using static GTLink.Tools.AttributesIO;

namespace GTLink.Components
{
    public class ConstructUDAComponent : TeklaComponentBase
    {
        /// <summary>
        /// Combine/Separate state, read by SolveInstance and persisted by Write/Read; defaults to
        /// true for new components and for files that lack the saved key.
        /// </summary>
        bool _combineUDAs;
        /// <summary>
        /// Passed as the enabled flag of the menu item; it is set only in the constructor, so the
        /// item stays enabled.
        /// </summary>
        bool _combineUDAsEnabled;

        public ConstructUDAComponent()
          : base(ParamInfos.ConstructUDAComponent)
        {
            _combineUDAs = true;
            _combineUDAsEnabled = true;
            // Sets Message immediately so the canvas shows "Combine" before the first solve.
            SetCombineMessage();
        }

        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            System.Windows.Forms.ToolStripMenuItem CombineUDAsItem = GH_DocumentObject.Menu_AppendItem(
              menu, ParamInfos.CombineUDAs.Name, CombineUDAsMenuItem_Clicked,
              _combineUDAsEnabled, _combineUDAs);
            CombineUDAsItem.ToolTipText = ParamInfos.CombineUDAs.Description;

        }

        private void CombineUDAsMenuItem_Clicked(object sender, EventArgs e)
        {
            // The undo record is taken before the flip, so undoing restores the previous mode.
            RecordUndoEvent(ParamInfos.CombineUDAs.Name + " Changed");
            _combineUDAs = !_combineUDAs;
            SetCombineMessage();
            // Recomputes the solution so the output reflects the new mode at once.
            ExpireSolution(true);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean(ParamInfos.CombineUDAs.Name, _combineUDAs);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // TryGetBoolean leaves the field untouched when the key is absent, so the constructor
            // default of true survives.
            reader.TryGetBoolean(ParamInfos.CombineUDAs.Name, ref _combineUDAs);
            // The message must be refreshed here because Read can change the mode without going
            // through the menu handler.
            SetCombineMessage();
            return base.Read(reader);
        }

        private void SetCombineMessage()
        {
            Message = _combineUDAs ? "Combine" : "Separate";
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.UDAName.Name, ParamInfos.UDAName.NickName, ParamInfos.UDAName.Description, GH_ParamAccess.list);
            pManager.AddGenericParameter(ParamInfos.UDAValue.Name, ParamInfos.UDAValue.NickName, ParamInfos.UDAValue.Description, GH_ParamAccess.list);
            pManager.AddParameter(new Types.EnumParam<AttributeValueTypeEnum>(ParamInfos.UDAType, GH_ParamAccess.list, AttributeValueTypeEnum.Default));
            // Only the type input is optional; names and values are required, and SolveInstance
            // returns with no output when either list is empty.
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.UDAOutput.Name, ParamInfos.UDAOutput.NickName, ParamInfos.UDAOutput.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<string> udaNames = new List<string>();
            List<IConvertible> udaValues = new List<IConvertible>();
            List<object> udaTypes = new List<object>();

            // An early return here leaves the output unset for this solve.
            if (!DA.GetDataList(ParamInfos.UDAName.Name, udaNames) || !udaNames.Any())
            {
                return;
            }

            if (!DA.GetDataList(ParamInfos.UDAValue.Name, udaValues) || !udaValues.Any())
            {
                return;
            }

            DA.GetDataList(ParamInfos.UDAType.Name, udaTypes);

            List<Attributes> collectionOutput = new List<Attributes>();

            // If we are combining UDAs, then there is only one collection.
            // We will still run though the loop per name and value - just put them all in the same collection
            int numOutputs = _combineUDAs == false && udaNames.Count == 1 ? udaValues.Count : udaNames.Count;

            // For example, with combining off, names ["Mark"] and values [1, 2, 3] give numOutputs
            // = 3 and three collections that share the name. With combining on, names ["A", "B"]
            // give numOutputs = 2 and a single collection.
            for (int i = 0; i < numOutputs; i++)
            {
                Attributes attributes;
                // When combining, the first pass creates the only collection and every later pass
                // reuses it.
                if (_combineUDAs && collectionOutput.Any())
                {
                    attributes = collectionOutput.First();
                } else
                {
                    attributes = new Attributes();
                    collectionOutput.Add(attributes);
                }

                string name = udaNames.ElementAtOrLast(i);
                if (string.IsNullOrWhiteSpace(name)) // Won't catch whitespaces inside though
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The name of one UDA is an empty string.");
                    // Errors return from the whole solve, so output is only produced when every
                    // entry passes these checks.
                    return;
                }
                name = name.Trim(); // If there are spaces before the string, the attribute is not picked up in Tekla
                if (name.Any(char.IsWhiteSpace))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "UDA name '" + name + "' contains whitespace.");
                    return;
                }

                IConvertible valueOut = udaValues.ElementAtOrLast(i);
                object udaType = udaTypes != null && udaTypes.Any() ? udaTypes.ElementAtOrLast(i) : null;

                object convertedValue;
                // An explicit type other than auto forces conversion; a missing type or auto falls
                // through to inference in the else branch.
                if (udaType != null && udaType.ObjectToEnumValue<AttributeValueTypeEnum>() != AttributeValueTypeEnum.auto)
                {
                    Type type = ExtensionMethods.GetType(udaType.ObjectToEnumValue<AttributeValueTypeEnum>().ToString());
                    if (type == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unrecognized value at the Type input. Use \"string\", \"int\", \"float\", \"date\" or \"auto\".");
                        return;
                    }

                    try
                    {
                        // Just in case the user accidentally types an empty string for a number/date type,
                        // use int.MinValue to mean unset / no value
                        if (valueOut is string && (string)valueOut == "")
                        {
                            if (type == typeof(int) || type == typeof(double) || type == typeof(DateTime))
                            {
                                // int.MinValue marks the value as unset; for a double type it
                                // later becomes -2147483648.0 through ChangeType.
                                valueOut = int.MinValue;
                            }
                        }

                        if (type == typeof(DateTime))
                        {
                            if (valueOut is DateTime)
                            {
                                // Dates are stored as whole seconds since DATETIME_EPOCH,
                                // truncated by the int cast.
                                valueOut = (int)((DateTime)valueOut - AttributesIO.DATETIME_EPOCH).TotalSeconds;
                            }
                            if (valueOut is string)
                            {
                                int epoch;
                                // Text that parses as an integer is taken as epoch seconds as it
                                // is; any other text is parsed as a date.
                                if (int.TryParse((string)valueOut, out epoch))
                                {
                                    valueOut = epoch;
                                } else
                                {
                                    valueOut = (int)(DateTime.Parse((string)valueOut) - AttributesIO.DATETIME_EPOCH).TotalSeconds;
                                }
                            }
                            // After epoch conversion the value is an int, so the target type
                            // switches to int for ChangeType.
                            type = typeof(int);
                        }
                        convertedValue = Convert.ChangeType(valueOut, type);
                    } catch
                    {
                        // Catches failures from DateTime.Parse and Convert.ChangeType alike, and
                        // stops the solve.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Can't convert input value '" + valueOut + "' of type " + valueOut.GetType().ToShortString() + " to " + type.ToShortString());
                        return;
                    }
                } else
                {
                    // Convert " true " or " -5 " from Strings to numerical or bool types.
                    if (valueOut is string)
                    {
                        // Integers are tried before doubles, so "5" becomes int 5 and "5.5"
                        // becomes double 5.5; text that is neither stays a string.
                        if (int.TryParse((string)valueOut, out int asInt))
                        {
                            valueOut = asInt;
                        } else if (double.TryParse((string)valueOut, out double asDouble))
                        {
                            valueOut = asDouble;
                        }
                    }

                    // Convert DateTime to epoch
                    if (valueOut is DateTime)
                    {
                        valueOut = (int)((DateTime)valueOut - AttributesIO.DATETIME_EPOCH).TotalSeconds;
                    }

                    convertedValue = valueOut;
                }

                try
                {
                    // A repeated name in a combined collection throws ArgumentException. The error
                    // is reported but the loop continues, and output is still set.
                    attributes.Add(name, convertedValue);
                } catch (ArgumentException)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Attribute '" + name + "' was added more than once to a combined UDA collection. Did you mean to untick the Combine UDAs option?");
                }
            }

            DA.SetDataList(ParamInfos.UDAOutput.Name, collectionOutput);
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override Bitmap Icon => GTLink.Properties.Resources.IconUDA;
    }
}
