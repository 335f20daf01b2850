// Stand-in for RoboContainer's RoboContainer.Infection.ContainerConstructorAttribute: the constructor the container calls.
using System;

namespace RoboContainer.Infection
{
    [AttributeUsage(AttributeTargets.Constructor)]
    public class ContainerConstructorAttribute : Attribute
    {
    }
}
