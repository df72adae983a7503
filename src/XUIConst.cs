/*
 * Holds settings as a two-level string table: the outer key is a group name and the inner key an
 * id. loadXml parses an XML string and, for each child element of the root that has an id
 * attribute, stores that element's inner text under the given group via set. get returns an empty
 * string for a missing group or id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class XUIConst : Dictionary<string, object> {
    public XUIConst()
    { 
    }


    public void loadXml(string name, string xml)
    {
        Dictionary<string, object>  set = new Dictionary<string, object>();
        if (this.ContainsKey(name))
        {
            set = (Dictionary<string, object>)this[name];
        }


        XmlDocument xdoc = new XmlDocument();

        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreComments = true;
        // Comments are skipped so the loop below, which casts every child node to XmlElement,
        // meets no comment nodes.
        XmlReader reader = XmlReader.Create(new StringReader(xml), settings);

        if (reader == null)
        {
            Debug.Log("load xml failed : " + xml);
            return;
        }
        // Moves past the declaration to the root element, and ReadNode then reads that whole
        // subtree.
        reader.MoveToContent();
        XmlNode root = xdoc.ReadNode(reader);
        if (root == null)
        {
            Debug.Log("load xml failed : " + xml);
            return;
        }
        
        // For example, with name "ui" and <r><a id="x">1</a><b>2</b></r>, ui/x becomes "1" and b
        // is skipped for lacking an id.
        foreach (XmlElement element in root.ChildNodes)
        {
            string id = null;
            foreach ( XmlAttribute att in element.Attributes ) {
                if (att.Name == "id")
                {
                    id = att.InnerText;
                    break;
                }
            }

            if ( id != null ) {
                // A repeated id overwrites the earlier value, and loading into an existing group
                // merges into it.
                this.set(name, id, element.InnerText);
            }
        }
    }
    

    public void set(string group_name, string name, string value)
    {
        Dictionary<string, object> group = null;
        if (this.ContainsKey(group_name))
        {
            group = (Dictionary<string, object>)this[group_name];
        }
        else
        {
            this[group_name] = new Dictionary<string, object>();
        }
        
        ((Dictionary<string, object>)this[group_name])[name] = value;
    }

    public string get(string group_name, string name)
    {
        if ( !this.ContainsKey(group_name) )
        {
            return string.Empty;
        }
        Dictionary<string, object> group = (Dictionary<string, object>)this[group_name];
        if ( !group.ContainsKey(name) )
        {
            return string.Empty;
        }

        return (string)group[name];
    }

    public Dictionary<string, object> getGroup(string group_name) 
    {
        if ( !this.ContainsKey(group_name) )
        {
            // This dictionary is not stored, so changes made to it are lost.
            return new Dictionary<string, object>();
        }
        return (Dictionary<string, object>)this[group_name];
    }
}
