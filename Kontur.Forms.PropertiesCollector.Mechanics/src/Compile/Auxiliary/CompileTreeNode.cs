using System;
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal class CompileTreeNode
    {
        /// <summary>
        /// Only the root has an empty FullName; every other node's name starts with '/'.
        /// </summary>
        public bool IsRoot => string.IsNullOrEmpty(FullName);
        public string FullName { get; set; }
        public Dictionary<string, CompileTreeNode> Children { get; } = new Dictionary<string, CompileTreeNode>();
        public Type StatelessNodeType { get; set; }
        public Type ContextType { get; set; }
        public bool ExecutionMarker { get; set; }
        public bool IsMultiple { get; set; }
        //будет содержать значение только в случае, если путь растёт до элемента, например "/Klad/SubKlad/Klad" (значение "/Klad/SubKlad/Klad"), но не будет для пути "/Klad/SubKlad/Klad/InnerText" (значение null)
        public string ExistsPath { get; set; }
        //будет содержать значение только в случае, если путь не multiple, например "/Klad/SubKlad/Klad/InnerText" (значение "InnerText"), но не будет для пути
        //"/Klad{}/SubKlad/Klad/InnerText" (значение null)
        //гарантируется отсутствие '/' в начале этой строки
        public string RelativePath { get; set; }
        //список атрибутов и их значений -- путь без атрибута, значение атрибута
        public List<(string path, string value)> AttributePaths { get; } = new List<(string path, string value)>();
        //список атрибутов inner_text -- путь
        public List<string> InnerTextPaths { get; } = new List<string>();
    }
}
