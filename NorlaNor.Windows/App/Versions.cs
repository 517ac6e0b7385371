/*
 * XmlSerializer mapping for a versions document. A root Versions element holds repeated
 * ClientTypes elements, each wrapping one ClientType with Version, DownloadUrl, ChangeList and
 * WhenPublished child elements and a type attribute. Every value, including the date and the URL,
 * is kept as a plain string.
 */
namespace NorlaNor.Windows.App
{
using System.Xml.Serialization;

/// <summary>
/// AnonymousType means no named schema type; the root element has an empty namespace and may not be
/// nil.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class Versions {
    
    private VersionsClientTypes[] clientTypesField;
    
    /// <summary>
    /// Without an array wrapper, each repeated ClientTypes element becomes one array item.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("ClientTypes")]
    public VersionsClientTypes[] ClientTypes {
        get {
            return this.clientTypesField;
        }
        set {
            this.clientTypesField = value;
        }
    }
}

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class VersionsClientTypes {
    
    private VersionsClientTypesClientType clientTypeField;
    
    public VersionsClientTypesClientType ClientType {
        get {
            return this.clientTypeField;
        }
        set {
            this.clientTypeField = value;
        }
    }
}

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class VersionsClientTypesClientType {
    
    private string versionField;
    
    private string downloadUrlField;
    
    private string changeListField;
    
    private string whenPublishedField;
    
    private string typeField;
    
    public string Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
    
    public string DownloadUrl {
        get {
            return this.downloadUrlField;
        }
        set {
            this.downloadUrlField = value;
        }
    }
    
    public string ChangeList {
        get {
            return this.changeListField;
        }
        set {
            this.changeListField = value;
        }
    }
    
    public string WhenPublished {
        get {
            return this.whenPublishedField;
        }
        set {
            this.whenPublishedField = value;
        }
    }
    
    /// <summary>
    /// Read from the attribute named type on the ClientType element, not from a child element.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
}
}
