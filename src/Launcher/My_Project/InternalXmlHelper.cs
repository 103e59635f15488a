/*
 * Support routines for XML element sequences and namespace declarations. Value and AttributeValue
 * read or write only the first element of a sequence. CreateNamespaceAttribute tags each xmlns
 * attribute it makes with its XNamespace as an annotation, and RemoveNamespaceAttributes acts only
 * on attributes that carry that tag: it drops those that repeat a prefix already in scope or
 * already collected in the shared list, and moves the rest into that list.
 * RemoveNamespaceAttributesClosure keeps the three arguments so that the same pass can be applied
 * to each item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace LR_Launcher.My
{
    [DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed partial class InternalXmlHelper
    {
        /// <summary>
        /// The class holds only static members and is never instantiated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private InternalXmlHelper()
        {
        }

        /// <summary>
        /// Returns the Value of the first element, or null when the sequence is empty; the loop
        /// returns on its first pass, so no later element is read.
        /// </summary>
        [SpecialName]
        public static string get_Value(IEnumerable<XElement> source)
        {
            foreach (XElement current in source)
            {
                return current.Value;
            }
            return null;
        }

        /// <summary>
        /// Sets Value on the first element only; break stops after one assignment, and an empty
        /// sequence is left unchanged without error.
        /// </summary>
        [SpecialName]
        public static void set_Value(IEnumerable<XElement> source, string value)
        {
            foreach (XElement current in source)
            {
                current.Value = value;
                break;
            }
        }

        /// <summary>
        /// Returns the named attribute of the first element as a string. The explicit
        /// XAttribute-to-string conversion gives null when the attribute is missing, and an empty
        /// sequence also gives null.
        /// </summary>
        [SpecialName]
        public static string get_AttributeValue(IEnumerable<XElement> source, XName name)
        {
            foreach (XElement current in source)
            {
                return (string)current.Attribute(name);
            }
            return null;
        }

        /// <summary>
        /// Writes the attribute on the first element only; SetAttributeValue with a null value
        /// removes the attribute instead of setting it.
        /// </summary>
        [SpecialName]
        public static void set_AttributeValue(IEnumerable<XElement> source, XName name, string value)
        {
            foreach (XElement current in source)
            {
                current.SetAttributeValue(name, value);
                break;
            }
        }

        /// <summary>
        /// Single-element form; it gives null when the attribute is missing.
        /// </summary>
        [SpecialName]
        public static string get_AttributeValue(XElement source, XName name)
        {
            return (string)source.Attribute(name);
        }

        [SpecialName]
        public static void set_AttributeValue(XElement source, XName name, string value)
        {
            source.SetAttributeValue(name, value);
        }

        /// <summary>
        /// Returns null for a null value. LINQ to XML ignores null content, so a caller can pass
        /// the result as content and a missing value adds no attribute.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XAttribute CreateAttribute(XName name, object value)
        {
            XAttribute result;
            if (value == null)
            {
                result = null;
            }
            else
            {
                result = new XAttribute(name, RuntimeHelpers.GetObjectValue(value));
            }
            return result;
        }

        /// <summary>
        /// The annotation marks the attribute as made here; RemoveNamespaceAttributes reads it back
        /// with Annotation&lt;XNamespace&gt;() and skips every xmlns attribute without it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XAttribute CreateNamespaceAttribute(XName name, XNamespace ns)
        {
            XAttribute xAttribute = new XAttribute(name, ns.NamespaceName);
            xAttribute.AddAnnotation(ns);
            return xAttribute;
        }

        /// <summary>
        /// Object form: an XElement goes to the element overload, any other enumerable is passed on
        /// as a sequence, and null or any other value is returned unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static object RemoveNamespaceAttributes(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes, object obj)
        {
            bool flag = obj != null;
            object result;
            if (flag)
            {
                XElement element = obj as XElement;
                bool flag2 = element != null;
                if (flag2)
                {
                    result = InternalXmlHelper.RemoveNamespaceAttributes(inScopePrefixes, inScopeNs, attributes, element);
                }
                else
                {
                    System.Collections.IEnumerable source = obj as System.Collections.IEnumerable;
                    bool flag3 = source != null;
                    if (flag3)
                    {
                        result = InternalXmlHelper.RemoveNamespaceAttributes(inScopePrefixes, inScopeNs, attributes, source);
                    }
                    else
                    {
                        result = obj;
                    }
                }
            }
            else
            {
                result = obj;
            }
            return result;
        }

        /// <summary>
        /// Walks the element's own attributes and handles only namespace declarations that carry
        /// the XNamespace annotation. Example: with prefixes ["a"] and namespaces [ns1] in scope,
        /// xmlns:a=ns1 is removed as a repeat, and xmlns:a=ns2 stays because it redefines the
        /// prefix. With an empty list, xmlns:b=ns3 is moved into the list, so a later element that
        /// declares xmlns:b=ns3 loses it. The element itself is returned, also when it is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XElement RemoveNamespaceAttributes(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes, XElement e)
        {
            bool flag = e != null;
            if (flag)
            {
                XAttribute xAttribute = e.FirstAttribute;
                while (xAttribute != null)
                {
                    // NextAttribute is read before any Remove, because a removed attribute is
                    // detached and would no longer lead to the next one.
                    XAttribute nextAttribute = xAttribute.NextAttribute;
                    bool isNamespaceDeclaration = xAttribute.IsNamespaceDeclaration;
                    if (isNamespaceDeclaration)
                    {
                        XNamespace xNamespace = xAttribute.Annotation<XNamespace>();
                        string localName = xAttribute.Name.LocalName;
                        bool flag2 = xNamespace != null;
                        if (flag2)
                        {
                            bool flag3 = inScopePrefixes != null && inScopeNs != null;
                            if (flag3)
                            {
                                // The bound is inclusive, so the loop runs over indexes 0 to
                                // Length-1, and an empty prefix array runs zero times. Prefixes
                                // and namespaces are paired by index.
                                int num = inScopePrefixes.Length - 1;
                                int num2 = 0;
                                while (true)
                                {
                                    int num3 = num2;
                                    int num4 = num;
                                    if (num3 > num4)
                                    {
                                        break;
                                    }
                                    string prefix = inScopePrefixes[num2];
                                    XNamespace scopeNs = inScopeNs[num2];
                                    // The local name of an xmlns:p attribute is the prefix p, so
                                    // it is compared with the in-scope prefix.
                                    bool flag4 = localName.Equals(prefix);
                                    if (flag4)
                                    {
                                        bool flag5 = xNamespace == scopeNs;
                                        if (flag5)
                                        {
                                            xAttribute.Remove();
                                        }
                                        // Once the prefix is found, the attribute is finished with
                                        // whether or not it was removed; null makes the list
                                        // checks below skip it.
                                        xAttribute = null;
                                        break;
                                    }
                                    num2++;
                                }
                            }
                            bool flag6 = xAttribute != null;
                            if (flag6)
                            {
                                bool flag7 = attributes != null;
                                if (flag7)
                                {
                                    // The same inclusive loop runs over the collected attributes;
                                    // entries without an annotation are ignored.
                                    int num5 = attributes.Count - 1;
                                    int num6 = 0;
                                    while (true)
                                    {
                                        int num7 = num6;
                                        int num8 = num5;
                                        if (num7 > num8)
                                        {
                                            break;
                                        }
                                        XAttribute xAttribute2 = attributes[num6];
                                        string localName2 = xAttribute2.Name.LocalName;
                                        XNamespace xNamespace2 = xAttribute2.Annotation<XNamespace>();
                                        bool flag8 = xNamespace2 != null;
                                        if (flag8)
                                        {
                                            bool flag9 = localName.Equals(localName2);
                                            if (flag9)
                                            {
                                                bool flag10 = xNamespace == xNamespace2;
                                                if (flag10)
                                                {
                                                    xAttribute.Remove();
                                                }
                                                // A matching prefix in the list also ends the
                                                // search: the same namespace removes the attribute,
                                                // and a different one leaves it on the element.
                                                xAttribute = null;
                                                break;
                                            }
                                        }
                                        num6++;
                                    }
                                }
                                // With no match anywhere, the declaration is detached from the
                                // element and added to the shared list, so later calls with the
                                // same list treat it as already declared.
                                bool flag11 = xAttribute != null;
                                if (flag11)
                                {
                                    xAttribute.Remove();
                                    attributes.Add(xAttribute);
                                }
                            }
                        }
                    }
                    xAttribute = nextAttribute;
                }
            }
            return e;
        }

        /// <summary>
        /// Keeps the three arguments so that the removal pass can be handed to code that takes a
        /// single-argument function for each item.
        /// </summary>
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private sealed class RemoveNamespaceAttributesClosure
        {
            private readonly string[] m_inScopePrefixes;
            private readonly XNamespace[] m_inScopeNs;
            private readonly List<XAttribute> m_attributes;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal RemoveNamespaceAttributesClosure(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes)
            {
                m_inScopePrefixes = inScopePrefixes;
                m_inScopeNs = inScopeNs;
                m_attributes = attributes;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal XElement ProcessXElement(XElement elem)
            {
                return InternalXmlHelper.RemoveNamespaceAttributes(m_inScopePrefixes, m_inScopeNs, m_attributes, elem);
            }

            /// <summary>
            /// Only XElement items are processed; any other item, such as text, is returned
            /// unchanged.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal object ProcessObject(object obj)
            {
                XElement xElement = obj as XElement;
                bool flag = xElement != null;
                object result;
                if (flag)
                {
                    result = InternalXmlHelper.RemoveNamespaceAttributes(m_inScopePrefixes, m_inScopeNs, m_attributes, xElement);
                }
                else
                {
                    result = obj;
                }
                return result;
            }
        }
    }
}
