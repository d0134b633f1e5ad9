// Stand-in for the suite's canvas layer (Torrimex.Obdatra.UICanvas), written from the Radar application's calls.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.UICanvas.InteractionHandlers;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// A stack of views on a canvas: the interaction handler of the view on top gets the canvas's mouse. A mouse down
    /// picks (the handler may set MovingShape), moves drag the moving shape, a mouse up drops it; when the handler
    /// makes the pick sticky, the shape follows the cursor until the next click drops it.
    /// </summary>
    public class ViewHandler
    {
        private readonly Canvas _canvas;
        private readonly Stack<Applications.AppView> _views = new Stack<Applications.AppView>();
        private bool _buttonDown;
        private bool _sticky;

        public ViewHandler(Canvas canvas)
        {
            _canvas = canvas;
        }

        protected Canvas Canvas
        {
            get { return _canvas; }
        }

        /// <summary>The view on top, or null.</summary>
        public Applications.AppView CurrentView
        {
            get { return _views.Count > 0 ? _views.Peek() : null; }
        }

        public ShapeInteractionHandler CurrentInteractionHandler
        {
            get
            {
                Applications.AppView view = CurrentView;
                return view != null ? view.InteractionHandler : null;
            }
        }

        /// <summary>Puts a view on top; its interaction handler starts working on the canvas.</summary>
        public void Push(Applications.AppView view)
        {
            EndMove();
            _views.Push(view);
            if (view.InteractionHandler != null)
            {
                view.InteractionHandler.Attach(_canvas);
            }
        }

        /// <summary>Takes the view on top away; the view under it gets the mouse again.</summary>
        public void Pop()
        {
            EndMove();
            if (_views.Count == 0)
            {
                return;
            }
            Applications.AppView view = _views.Pop();
            if (view.InteractionHandler != null)
            {
                view.InteractionHandler.Detach();
            }
        }

        /// <summary>The soft-key menu has (true) or gives back (false) the user's input: the cursor leaves or comes back to the canvas.</summary>
        public virtual void SetMenuMode(bool menuMode)
        {
            CursorManager.Instance.CursorShowing(!menuMode);
        }

        /// <summary>The canvas on the screen, where a clipped cursor stays.</summary>
        protected Rectangle CursorClippingRectangle()
        {
            return _canvas.RectangleToScreen(_canvas.ClientRectangle);
        }

        internal void MouseDown(object sender, MouseEventArgs e)
        {
            ShapeInteractionHandler handler = CurrentInteractionHandler;
            if (handler == null)
            {
                return;
            }
            if (_sticky)
            {
                // the click that drops a sticky shape
                _sticky = false;
                handler.MouseUp(sender, e);
                return;
            }
            bool sticky = false;
            handler.MouseDown(sender, e, ref sticky);
            _sticky = sticky && handler.MovingShape != null;
            _buttonDown = true;
        }

        internal void MouseMove(object sender, MouseEventArgs e)
        {
            ShapeInteractionHandler handler = CurrentInteractionHandler;
            if (handler == null || !(_buttonDown || _sticky))
            {
                return;
            }
            IShape shape = handler.MovingShape;
            if (shape != null)
            {
                handler.ShapeMove(shape, _canvas.CursorPosition());
            }
        }

        internal void MouseUp(object sender, MouseEventArgs e)
        {
            ShapeInteractionHandler handler = CurrentInteractionHandler;
            bool wasDown = _buttonDown;
            _buttonDown = false;
            if (handler == null || _sticky || !wasDown)
            {
                return;
            }
            handler.MouseUp(sender, e);
        }

        private void EndMove()
        {
            _buttonDown = false;
            _sticky = false;
        }
    }
}
