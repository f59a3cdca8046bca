namespace Brilliant.Utility
{

    using System.Xml;
    using System.Threading;
    using System.Collections.Generic;

    /// <summary>
    /// Xml操作类
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// Each thread has its own document, so concurrent callers don't replace each other's; each
        /// call reloads it from the given path and replaces what that thread's previous call loaded.
        /// </summary>
        private static ThreadLocal<XmlDocument> docs = new ThreadLocal<XmlDocument>(() => new XmlDocument { XmlResolver = null });
        private static XmlDocument doc { get { return docs.Value; } }
        private static string prefix = "pf";
        private static string xmlNamespace = "http://schemas.microsoft.com/developer/msbuild/2003";

        /// <summary>
        /// Xml文档命名空间前缀
        /// </summary>
        public static string Prefix
        {
            get { return XmlHelper.prefix; }
            set { XmlHelper.prefix = value; }
        }
        /// <summary>
        /// Xml命名空间
        /// </summary>
        public static string XmlNamespace
        {
            get { return XmlHelper.xmlNamespace; }
            set { XmlHelper.xmlNamespace = value; }
        }
        /// <summary>
        /// 获取Xml文档中的单个节点
        /// </summary>
        /// <param name="docPath">文档路径</param>
        /// <param name="xpath">节点路径</param>
        /// <returns>XmlNode</returns>
        public static XmlNode GetNode(string docPath, string xpath)
        {
            // Load replaces any earlier content and throws if the file is missing or is not
            // well-formed XML.
            XmlHelper.doc.Load(docPath);
            return doc.SelectSingleNode(xpath);
        }
        /// <summary>
        /// 获取Xml文档中的单个节点
        /// </summary>
        /// <param name="docPath">文档路径</param>
        /// <param name="xpath">节点路径</param>
        /// <param name="xmlNamespace">xml命名空间</param>
        /// <returns>XmlNode</returns>
        public static XmlNode GetNode(string docPath, string xpath, string xmlNamespace)
        {
            XmlHelper.doc.Load(docPath);
            // A non-empty namespace argument overwrites the static field. That value stays for
            // every later call until it is changed again. Null or empty keeps the current value.
            if (!string.IsNullOrEmpty(xmlNamespace))
                XmlHelper.xmlNamespace = xmlNamespace;

            // The manager is built on the document's own NameTable, so the XPath must use the
            // prefix form, for example "//pf:Compile", when the default prefix is kept.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(XmlHelper.doc.NameTable);
            // Elements in a default namespace can't be matched by unprefixed XPath names. Binding
            // the prefix to that URI is what lets a query reach them.
            nsmgr.AddNamespace(XmlHelper.prefix, string.IsNullOrEmpty(xmlNamespace) ? XmlHelper.xmlNamespace : xmlNamespace);
            return XmlHelper.doc.SelectSingleNode(xpath, nsmgr);
        }
        /// <summary>
        /// 获取Xml文档中的多个节点
        /// </summary>
        /// <param name="docPath">文档路径</param>
        /// <param name="xpath">节点路径</param>
        /// <returns>XmlNodeList</returns>
        public static XmlNodeList GetNodes(string docPath, string xpath)
        {
            doc.Load(docPath);
            return doc.SelectNodes(xpath);
        }
        /// <summary>
        /// 获取Xml文档中的多个节点
        /// </summary>
        /// <param name="docPath">文档路径</param>
        /// <param name="xpath">节点路径</param>
        /// <param name="xmlNamespace">xml命名空间</param>
        /// <returns>XmlNodeList</returns>
        public static XmlNodeList GetNodes(string docPath, string xpath, string xmlNamespace)
        {
            XmlHelper.doc.Load(docPath);
            if (!string.IsNullOrEmpty(xmlNamespace))
                XmlHelper.xmlNamespace = xmlNamespace;

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(XmlHelper.doc.NameTable);
            nsmgr.AddNamespace(XmlHelper.prefix, string.IsNullOrEmpty(xmlNamespace) ? XmlHelper.xmlNamespace : xmlNamespace);
            return XmlHelper.doc.SelectNodes(xpath, nsmgr);
        }
        /// <summary>
        /// 获取IN点节点的值，如果存在Xml节点为空的情况，
        /// 请分别检查doc File、xpath路径、xmlnamespace等等细节
        /// </summary>
        /// <param name="docPath">xml document file physical path</param>
        /// <param name="xpath">xpath</param>
        /// <param name="attribute">xml node's attribute name</param>
        /// <returns>value</returns>
        public static string GetNodeValue(string docPath, string xpath, string attribute)
        {
            XmlNode xnode = GetNode(docPath, xpath);
            if (xnode == null)
            {
                return string.Empty;
            }
            // Only element nodes return a non-null Attributes collection. A selected text or
            // comment node therefore yields an empty string rather than its text.
            if (xnode.Attributes == null)
            {
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(attribute))
            {
                // The named attribute must exist on the node, because the indexer gives null for
                // an absent name.
                return xnode.Attributes[attribute].Value;
            }
            // A null or empty attribute name selects the node's concatenated text, including the
            // text of all its descendants.
            return xnode.InnerText;
        }
        /// <summary>
        /// 获取IN点节点的值，如果存在Xml节点为空的情况，
        /// 请分别检查doc File、xpath路径、xmlnamespace等等细节
        /// </summary>
        /// <param name="docPath">xml document file physical path</param>
        /// <param name="xpath">xpath</param>
        /// <param name="attribute">xml node's attribute name</param>
        /// <param name="xmlNamespace">xml namespace url</param>
        /// <returns>value</returns>
        public static string GetNodeValue(string docPath, string xpath, string attribute, string xmlNamespace)
        {
            XmlNode xnode = GetNode(docPath, xpath, xmlNamespace);
            if (xnode == null)
            {
                return string.Empty;
            }
            if (xnode.Attributes == null)
            {
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(attribute))
            {
                return xnode.Attributes[attribute].Value;
            }
            return xnode.InnerText;
        }
        /// <summary>
        /// 获取IN点节点的值，如果存在Xml节点为空的情况，
        /// 请分别检查doc File、xpath路径、xmlnamespace等等细节
        /// </summary>
        /// <param name="docPath">xml document file physical path</param>
        /// <param name="xpath">xpath</param>
        /// <param name="attribute">xml node's attribute name</param>
        /// <returns>value</returns>
        public static IList<string> GetNodesValue(string docPath, string xpath, string attribute)
        {
            XmlNodeList _nodes = GetNodes(docPath, xpath);
            IList<string> list = new List<string>();
            if (_nodes != null)
            {
                foreach (XmlNode xnode in _nodes)
                {
                    // Nodes that are not elements are skipped, so the list can be shorter than the
                    // node count. No match at all gives an empty list, never null.
                    if (xnode.Attributes == null)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(attribute))
                    {
                        // Every matched element must carry the attribute. Otherwise reading Value
                        // stops the whole loop.
                        list.Add(xnode.Attributes[attribute].Value);
                    }
                    else
                    {
                        list.Add(xnode.InnerText);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// 获取IN点节点的值，如果存在Xml节点为空的情况，
        /// 请分别检查doc File、xpath路径、xmlnamespace等等细节
        /// </summary>
        /// <param name="docPath">xml document file physical path</param>
        /// <param name="xpath">xpath</param>
        /// <param name="attribute">xml node's attribute name</param>
        /// <param name="xmlNamespace">xml namespace url</param>
        /// <returns>value</returns>
        public static IList<string> GetNodesValue(string docPath, string xpath, string attribute, string xmlNamespace)
        {
            XmlNodeList _nodes = GetNodes(docPath, xpath, xmlNamespace);
            IList<string> list = new List<string>();
            if (_nodes != null)
            {
                foreach (XmlNode xnode in _nodes)
                {
                    if (xnode.Attributes == null)
                    {
                        continue;
                    }
                    // Same rule as the overload without a namespace: an empty attribute name
                    // collects InnerText instead.
                    if (!string.IsNullOrEmpty(attribute))
                    {
                        list.Add(xnode.Attributes[attribute].Value);
                    }
                    else
                    {
                        list.Add(xnode.InnerText);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// 修改Xml节点属性值
        /// </summary>
        /// <param name="docPath">文档路径</param>
        /// <param name="xpath">节点路径</param>
        /// <param name="attribute">属性名</param>
        /// <param name="value">值</param>
        public static void SetNodeValue(string docPath, string xpath, string attribute, string value)
        {
            XmlNode xnode = XmlHelper.GetNode(docPath, xpath);
            if (xnode != null)
            {
                XmlElement elem = xnode as XmlElement;
                // The attribute is changed on the document that GetNode loaded, which is then
                // written back to docPath.
                elem.SetAttribute(attribute, value);
                XmlHelper.doc.Save(docPath);
            }
        }
        /// <summary>
        /// 修改Xml节点属性值
        /// </summary>
        /// <param name="docPath">文档路径</param>
        /// <param name="xpath">节点路径</param>
        /// <param name="attribute">属性名</param>
        /// <param name="value">值</param>
        /// <param name="xmlNamespace">xml命名空间</param>
        public static void SetNodeValue(string docPath, string xpath, string attribute, string value, string xmlNamespace)
        {
            XmlNode xnode = XmlHelper.GetNode(docPath, xpath, xmlNamespace);
            if (xnode != null)
            {
                XmlElement elem = xnode as XmlElement;
                elem.SetAttribute(attribute, value);
                XmlHelper.doc.Save(docPath);
            }
        }
    }
}
