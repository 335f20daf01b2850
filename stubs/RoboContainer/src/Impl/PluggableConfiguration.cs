// Part of the RoboContainer stand-in: what one container level says about a pluggable (an implementation).
using RoboContainer.Core;

namespace RoboContainer.Impl
{
    internal class PluggableConfiguration : IPluggableConfigurator
    {
        public bool Ignored { get; private set; }
        public IReusePolicy Reuse { get; private set; }

        public PluggableConfiguration Clone()
        {
            return (PluggableConfiguration)MemberwiseClone();
        }

        public IPluggableConfigurator ReuseIt()
        {
            return ReuseIt(ReusePolicy.SingletonForContainer);
        }

        public IPluggableConfigurator ReuseIt(ReusePolicy reusePolicy)
        {
            return ReuseIt(BuiltInReusePolicy.For(reusePolicy));
        }

        public IPluggableConfigurator ReuseIt(IReusePolicy reusePolicy)
        {
            Reuse = reusePolicy;
            return this;
        }

        public IPluggableConfigurator DontUseIt()
        {
            Ignored = true;
            return this;
        }
    }
}
