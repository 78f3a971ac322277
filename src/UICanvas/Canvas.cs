using System.Collections.Generic;
using System.Windows.Forms;

namespace Torrimex.Navsuite.UICanvas
{
    /// <summary>
    /// Something the host puts on a canvas layer and that draws itself through a globe context.
    /// </summary>
    public interface IShape
    {
        void Draw(IGlobeContext gc);
    }

    /// <summary>
    /// One layer of shapes, drawn in list order.
    /// </summary>
    public class Layer : List<IShape>
    {
    }

    /// <summary>
    /// A control that draws layers of shapes, the bottom layer first.
    /// </summary>
    public class Canvas : UserControl
    {
        private readonly List<Layer> _Layers = new List<Layer>();

        public Canvas()
        {
            _Layers.Add(new Layer());
        }

        /// <summary>
        /// The shape being edited, if any.
        /// </summary>
        public IShape ControlShape { get; set; }

        /// <summary>
        /// The layers, bottom to top.
        /// </summary>
        public List<Layer> Layers
        {
            get { return _Layers; }
        }

        public Layer TopLayer
        {
            get { return _Layers[_Layers.Count - 1]; }
        }

        public void DrawLayers(IGlobeContext gc)
        {
            foreach (Layer layer in _Layers)
            {
                foreach (IShape shape in layer)
                {
                    shape.Draw(gc);
                }
            }
        }
    }
}
