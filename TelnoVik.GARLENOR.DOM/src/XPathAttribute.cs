/*
 * A marker attribute with no members, so the default attribute usage rules apply.
 */
using System;

namespace TelnoVik.GARLENOR.DOM
{
    public class XPathAttribute : Attribute
    {
    }
}
