using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    /// <summary>
    /// Picks the representation class for a tree node by the RepresentationFor attributes of the
    /// representation classes of this assembly, and builds it. An attribute naming a DC type
    /// matches only documents of such a DC and wins over one that names none; an exact type wins
    /// over an inheritors' match, and a closer base type over a farther one. EmptyDocumentGuiRepresentation,
    /// declared for object and its inheritors, is what is left for anything else, null included.
    /// </summary>
    public class GUIRepresentationsFactory
    {
        [NotNull]
        public IDocumentGuiRepresentation CreateRepresentation([CanBeNull] object nodeObject, [CanBeNull] IList<DescribedNodeObject> descriptions)
        {
            if(nodeObject == null)
                return new EmptyDocumentGuiRepresentation(null);
            var candidates = representations.Value
                .Select(r => new {r.Type, Rank = Rank(r.Attribute, nodeObject)})
                .Where(r => r.Rank != null)
                .OrderBy(r => r.Rank.Value);
            foreach(var candidate in candidates)
            {
                var representation = TryCreate(candidate.Type, nodeObject, descriptions);
                if(representation != null)
                    return representation;
            }
            return new EmptyDocumentGuiRepresentation(nodeObject);
        }

        /// <summary>
        /// Null when the attribute does not match; otherwise lower is more specific.
        /// </summary>
        private static int? Rank([NotNull] RepresentationForAttribute attribute, [NotNull] object nodeObject)
        {
            if(attribute.Document == null)
                return null;
            var type = GetEntityType(nodeObject.GetType());
            int distance;
            if(type == attribute.Document)
                distance = 0;
            else if(attribute.ForInheritors && attribute.Document.IsAssignableFrom(type))
                distance = 1 + InheritanceDistance(type, attribute.Document);
            else
                return null;
            if(attribute.DC == null)
                return 1000 + distance;
            var document = nodeObject as IDocument;
            if(document == null || document.DC == null || !attribute.DC.IsInstanceOfType(document.DC))
                return null;
            return distance;
        }

        /// <summary>
        /// Objects loaded lazily come as generated subclasses of the stored class; they are matched
        /// as the stored class.
        /// </summary>
        private static Type GetEntityType(Type type)
        {
            while(type.BaseType != null && type.Assembly.IsDynamic)
                type = type.BaseType;
            return type;
        }

        private static int InheritanceDistance(Type type, Type baseType)
        {
            // Interfaces and object come after every class between the two.
            var distance = 0;
            for(var current = type; current != null && current != baseType; current = current.BaseType)
                distance++;
            return baseType.IsInterface ? 500 : distance;
        }

        [CanBeNull]
        private IDocumentGuiRepresentation TryCreate([NotNull] Type representationType, [NotNull] object nodeObject, [CanBeNull] IList<DescribedNodeObject> descriptions)
        {
            var constructors = representationType.GetConstructors()
                .Where(c => c.GetParameters().Length > 0 && c.GetParameters()[0].ParameterType.IsInstanceOfType(nodeObject))
                .OrderBy(c => c.GetParameters().Length);
            foreach(var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                var arguments = new object[parameters.Length];
                arguments[0] = nodeObject;
                for(var i = 1; i < parameters.Length; i++)
                    arguments[i] = GetArgument(parameters[i].ParameterType, descriptions);
                try
                {
                    return (IDocumentGuiRepresentation)constructor.Invoke(arguments);
                }
                catch(TargetInvocationException e)
                {
                    throw e.InnerException ?? e;
                }
            }
            return null;
        }

        private object GetArgument([NotNull] Type parameterType, [CanBeNull] IList<DescribedNodeObject> descriptions)
        {
            if(parameterType.IsAssignableFrom(typeof(List<DescribedNodeObject>)))
                return descriptions ?? new List<DescribedNodeObject>();
            if(parameterType == typeof(IDocumentViewInfoFactory))
                return documentViewInfoFactory ?? (documentViewInfoFactory = new DocumentViewInfoFactory());
            return KEContainer.Instance.Get(parameterType);
        }

        private static IEnumerable<RepresentationInfo> FindRepresentations()
        {
            return typeof(GUIRepresentationsFactory).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(IDocumentGuiRepresentation).IsAssignableFrom(t))
                .SelectMany(t => t.GetCustomAttributes(typeof(RepresentationForAttribute), false)
                                  .Cast<RepresentationForAttribute>()
                                  .Select(a => new RepresentationInfo(t, a)))
                .ToList();
        }

        private class RepresentationInfo
        {
            public RepresentationInfo(Type type, RepresentationForAttribute attribute)
            {
                Type = type;
                Attribute = attribute;
            }

            public Type Type { get; }
            public RepresentationForAttribute Attribute { get; }
        }

        private IDocumentViewInfoFactory documentViewInfoFactory;
        private static readonly Lazy<IEnumerable<RepresentationInfo>> representations = new Lazy<IEnumerable<RepresentationInfo>>(FindRepresentations);
    }
}
