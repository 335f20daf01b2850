/*
 * String constants for the names of the template, the template block and the parameter elements.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Templates
{
  internal static class TemplateElementsNames
  {
    public const string Template = "template";
    public const string TemplateBlock = "templates";
    public const string Parameter = "parameter";
  }
}
