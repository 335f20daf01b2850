using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Common
{
    /// <summary>
    /// One node of a compiled rule tree, holding no state of its own: the state lives in the
    /// context. Compiled subclasses override what their node needs; the defaults do nothing.
    /// </summary>
    public abstract class StatelessTreeNode<TContext> where TContext : ContextBase
    {
        protected internal StatelessTreeNode(StatelessTreeNode<TContext> parent)
        {
            Parent = parent;
        }

        public StatelessTreeNode<TContext> Parent { get; }

        /// <summary>
        /// The node for a child element of the given local name, or null when no rule reads it.
        /// </summary>
        protected internal virtual StatelessTreeNode<TContext> GetChild(TContext context, string name) => null;

        protected internal virtual void IncStartCount(TContext context)
        {
        }

        protected internal virtual void FillExists(TContext context)
        {
        }

        public virtual void SetAttributes(TContext context, List<IAttribute> attributes)
        {
        }

        public virtual void SetInnerText(TContext context, string value)
        {
        }

        protected internal virtual bool CheckAllChildrenVisited(TContext context) => true;

        protected internal virtual void CalculateProperties(TContext context)
        {
        }

        protected internal virtual void CalculateMultipleElements(TContext context)
        {
        }

        public virtual void ForceCalculateProperties(TContext context)
        {
        }

        /// <summary>
        /// True when this node and every ancestor have seen all their single children.
        /// </summary>
        protected internal bool CheckChildrenOfAncestorsVisited(TContext context)
        {
            for (var node = this; node != null; node = node.Parent)
                if (!node.CheckAllChildrenVisited(context))
                    return false;
            return true;
        }

        internal void Start(TContext context, List<IAttribute> attributes)
        {
            IncStartCount(context);
            FillExists(context);
            SetAttributes(context, attributes);
        }

        internal void End(TContext context)
        {
            ForceCalculateProperties(context);
            CalculateMultipleElements(context);
            CalculateProperties(context);
        }
    }
}
