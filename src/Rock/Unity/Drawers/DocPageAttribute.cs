/*
 * Class attribute, inherited by subclasses, that stores a page name given at construction.
 */
using System;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class DocPageAttribute : Attribute
    {
        public string PageName;

        public DocPageAttribute(string pageName)
        {
            PageName = pageName;
        }
    }
}
