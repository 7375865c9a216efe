/*
 * Hooks the plugin into Grasshopper's priority loading: Grasshopper calls PriorityLoad, which
 * hands off to InitializeLink. That routine aborts loading when the Tekla configuration check
 * fails. Otherwise it adjusts the Grasshopper UI and, if a Tekla model connection exists,
 * subscribes to model-load events so that object identifiers and model info are refreshed after
 * each load.
 */
using System;
using GTLink.Components;
using GTLink.Tools;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Tekla.Structures.Model;

namespace GTLink
{
    public class LinkInitializerEntryPoint : GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            return LinkInitializer.InitializeLink();
        }
    }
    
    public class LinkInitializer
    {

        public static GH_LoadingInstruction InitializeLink()
        {
            if (!TeklaConfigurationChecker.CheckConfiguration())
            {
                return GH_LoadingInstruction.Abort;
            }

            GrasshopperUIModifier.ModifyUI();
            
            // The model-load handler is registered only when a connection exists at this point;
            // without one, later model loads trigger no refresh.
            if (ModelInteractor.IsConnected())
            {
                Tekla.Structures.Model.Events events = new Tekla.Structures.Model.Events();
                events.ModelLoad += new Tekla.Structures.Model.Events.ModelLoadDelegate(() =>
                {
                    UserCommands.UpdateObjectIdentifiers();
                    
                    ModelInteractor.UpdateModelInfo();
                });
                events.Register();
            }

            return GH_LoadingInstruction.Proceed;
        }
        
        private void RhinoApp_Closing(object sender, EventArgs e)
        {
            
        }
    }
}
