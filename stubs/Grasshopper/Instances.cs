// Stand-in for Grasshopper's Grasshopper.Instances (Grasshopper can't be had here): the application's singletons.
using System;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper
{
    public static class Instances
    {
        private static GH_Canvas s_canvas;

        public static GH_ComponentServer ComponentServer { get; } = new GH_ComponentServer();

        /// <summary>The main window, once the host has made it.</summary>
        public static GH_DocumentEditor DocumentEditor { get; internal set; }

        /// <summary>The canvas, made on first use.</summary>
        public static GH_Canvas ActiveCanvas
        {
            get
            {
                if (s_canvas == null)
                {
                    s_canvas = new GH_Canvas();
                    CanvasCreated?.Invoke(s_canvas);
                }
                return s_canvas;
            }
        }

        public static event Action<GH_Canvas> CanvasCreated;

        /// <summary>Nothing is drawn here.</summary>
        public static void RedrawCanvas() { }

        public static void InvalidateCanvas() { }
    }
}
