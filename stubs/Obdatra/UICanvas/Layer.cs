// Stand-in for the suite's canvas layer (Torrimex.Obdatra.UICanvas), written from the Radar application's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>A named list of shapes, drawn in the order they were added (the last one on top).</summary>
    public class Layer
    {
        /// <summary>A condition on shapes, for the searches of layers and canvas.</summary>
        public interface ISearch
        {
            bool Match(IShape shape);
        }

        private readonly string _name;
        private readonly List<IShape> _shapes = new List<IShape>();
        private bool _enabled = true;

        public Layer(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>A disabled layer is neither drawn nor hit by the cursor.</summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>Adds a shape on top; a shape already on the layer stays where it is.</summary>
        public void Add(IShape shape)
        {
            if (shape == null)
            {
                throw new ArgumentNullException("shape");
            }
            lock (_shapes)
            {
                if (!_shapes.Contains(shape))
                {
                    _shapes.Add(shape);
                }
            }
        }

        public void Remove(IShape shape)
        {
            bool removed;
            lock (_shapes)
            {
                removed = _shapes.Remove(shape);
            }
            if (removed)
            {
                shape.OnRemove();
            }
        }

        public void Clear()
        {
            IShape[] shapes = Snapshot();
            lock (_shapes)
            {
                _shapes.Clear();
            }
            foreach (IShape shape in shapes)
            {
                shape.OnRemove();
            }
        }

        /// <summary>Draws the shapes in order when the layer is enabled; a shape that fails is reported and the others still drawn.</summary>
        public void Draw(IGlobeContext g)
        {
            if (!_enabled)
            {
                return;
            }
            foreach (IShape shape in Snapshot())
            {
                try
                {
                    shape.Draw(g);
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex);
                }
            }
        }

        /// <summary>All the shapes, bottom first.</summary>
        public IList FindAll()
        {
            return new ArrayList(Snapshot());
        }

        /// <summary>The first shape (bottom first) that matches, or null.</summary>
        public IShape FindFirst(ISearch search)
        {
            foreach (IShape shape in Snapshot())
            {
                if (search.Match(shape))
                {
                    return shape;
                }
            }
            return null;
        }

        /// <summary>The topmost shape that the position hits, or null; a disabled layer has none.</summary>
        public IShape FindFirst(IGlobeContext g, GlobePoint p)
        {
            if (!_enabled)
            {
                return null;
            }
            IShape[] shapes = Snapshot();
            for (int i = shapes.Length - 1; i >= 0; i--)
            {
                if (shapes[i].Contains(g, p))
                {
                    return shapes[i];
                }
            }
            return null;
        }

        /// <summary>Adds the matching shapes (bottom first) to the list.</summary>
        public void Find(ISearch search, IList result)
        {
            foreach (IShape shape in Snapshot())
            {
                if (search.Match(shape))
                {
                    result.Add(shape);
                }
            }
        }

        /// <summary>Adds the shapes that the position hits, topmost first, to the list.</summary>
        internal void Find(IGlobeContext g, GlobePoint p, IList result)
        {
            if (!_enabled)
            {
                return;
            }
            IShape[] shapes = Snapshot();
            for (int i = shapes.Length - 1; i >= 0; i--)
            {
                if (shapes[i].Contains(g, p))
                {
                    result.Add(shapes[i]);
                }
            }
        }

        private IShape[] Snapshot()
        {
            lock (_shapes)
            {
                return _shapes.ToArray();
            }
        }
    }
}
