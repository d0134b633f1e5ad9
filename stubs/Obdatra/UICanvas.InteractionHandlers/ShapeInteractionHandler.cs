// Stand-in for the suite's canvas interaction handlers (Torrimex.Obdatra.UICanvas.InteractionHandlers), written from the Radar application's calls.
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas.InteractionHandlers
{
    /// <summary>
    /// What the mouse does on a canvas while the handler's view is on top: a mouse down picks the topmost shape under
    /// the cursor as the moving shape, moves drag it, a mouse up drops it.
    /// </summary>
    public class ShapeInteractionHandler
    {
        private Canvas _canvas;

        /// <summary>The canvas the handler works on (set when its view is pushed).</summary>
        public Canvas Canvas
        {
            get { return _canvas; }
        }

        /// <summary>The shape the mouse drags, or null.</summary>
        public IShape MovingShape { get; protected set; }

        /// <summary>Picks the topmost draggable shape under the cursor; sticky: whether it follows the cursor after the button is let go.</summary>
        public virtual bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            sticky = false;
            foreach (IShape shape in _canvas.Find(CursorPosition()))
            {
                var draggable = shape as IDraggable;
                if (draggable != null && draggable.IsDraggable)
                {
                    var select = shape as ISymbolSelect;
                    if (select != null)
                    {
                        select.Selected = true;
                    }
                    MovingShape = shape;
                    _canvas.Redraw();
                    return true;
                }
            }
            return false;
        }

        /// <summary>Drops the moving shape.</summary>
        public virtual bool MouseUp(object sender, MouseEventArgs ev)
        {
            IShape shape = MovingShape;
            if (shape == null)
            {
                return false;
            }
            var select = shape as ISymbolSelect;
            if (select != null)
            {
                select.Selected = false;
            }
            MovingShape = null;
            _canvas.Redraw();
            return true;
        }

        /// <summary>Drags the moving shape to the cursor's position.</summary>
        public virtual void ShapeMove(IShape shape, GlobePoint newPosition)
        {
            shape.Move(newPosition);
            _canvas.Redraw();
        }

        /// <summary>Called when the handler starts working on its canvas.</summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>The globe position under the cursor.</summary>
        protected GlobePoint CursorPosition()
        {
            return _canvas.CursorPosition();
        }

        internal void Attach(Canvas canvas)
        {
            _canvas = canvas;
            MovingShape = null;
            Initialize();
        }

        internal void Detach()
        {
            MovingShape = null;
        }
    }
}
