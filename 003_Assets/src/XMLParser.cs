/*
 * Reads and writes XML files in which a root element holds records, and each record becomes a
 * DataModel whose datas array holds its child elements' text in order. The loaders get text from a
 * path under the configured folder, from a plain file path, or from Unity Resources, and some pass
 * it through DataEncryption.Decrypt before parsing. The writers build the markup by string
 * concatenation, escape each value, encrypt the whole text and write it out. Create methods never
 * touch an existing file. Update methods truncate and rewrite it.
 */
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;
using UnityEngine;

public class XMLParser {
    /// <summary>
    /// Builds the path from the configured folder, so a name such as Level becomes
    /// ConfigPath/Level.xml. Returns null when that file is absent, but an empty list when root has
    /// no children.
    /// </summary>
    public List<DataModel> LoadConfigXML(string filePath) {
        var dataModelArr = new List<DataModel>();
        filePath = Contant.ConfigPath + "/" + filePath + ".xml";
        if (!File.Exists(filePath))
        {
            return null;
        }

        var theXmlDoc = new XmlDocument();
        // Clearing the resolver keeps the parser from fetching external DTDs or entities that the
        // document references.
        theXmlDoc.XmlResolver = null;
        theXmlDoc.Load(filePath);
        // Only the direct children of the root element become records. If no element named root is
        // found, SelectSingleNode returns null and ChildNodes throws.
        var xmlNodeList = theXmlDoc.SelectSingleNode("root").ChildNodes;
        for (var i = 0; i < xmlNodeList.Count; i++)
        {
            var dataModel = new DataModel();
            // Element names are ignored, and each record takes its children's InnerText in
            // document order, so <item><info0>a</info0><info1>b</info1></item> yields datas {a,
            // b}.
            dataModel.datas = new string[xmlNodeList[i].ChildNodes.Count];
            for (var j = 0; j < xmlNodeList[i].ChildNodes.Count; j++)
            {
                dataModel.datas[j] = xmlNodeList[i].ChildNodes[j].InnerText;
            }
            dataModelArr.Add(dataModel);
        }

        return dataModelArr;
    }

    /// <summary>
    /// filePath is relative to a Resources folder and has no extension, as Resources.Load expects;
    /// no existence check is made here.
    /// </summary>
    public List<DataModel> LoadXMLFromResources(string filePath) {
        var dataModelArr = new List<DataModel>();
        var text = Resources.Load<TextAsset>(filePath).text;
        var theXmlDoc = new XmlDocument();
        theXmlDoc.XmlResolver = null;
        theXmlDoc.LoadXml(text);
        var xmlNodeList = theXmlDoc.SelectSingleNode("root").ChildNodes;
        for (var i = 0; i < xmlNodeList.Count; i++)
        {
            var dataModel = new DataModel();
            dataModel.datas = new string[xmlNodeList[i].ChildNodes.Count];
            for (var j = 0; j < xmlNodeList[i].ChildNodes.Count; j++)
            {
                dataModel.datas[j] = xmlNodeList[i].ChildNodes[j].InnerText;
            }
            dataModelArr.Add(dataModel);
        }

        return dataModelArr;
    }

    /// <summary>
    /// Reads the whole file as text and decrypts it before parsing, which matches what the Create
    /// and Update methods write.
    /// </summary>
    public List<DataModel> LoadXMLEncrypt(string filePath) {
        var dataModelArr = new List<DataModel>();
        if (!File.Exists(filePath))
        {
            return null;
        }

        var fileStream = new FileStream(filePath, FileMode.Open);
        var streamReader = new StreamReader(fileStream);
        var text = streamReader.ReadToEnd();
        streamReader.Close();
        fileStream.Close();
        text = DataEncryption.Decrypt(text);
        var theXmlDoc = new XmlDocument();
        theXmlDoc.XmlResolver = null;
        theXmlDoc.LoadXml(text);
        var xmlNodeList = theXmlDoc.SelectSingleNode("root").ChildNodes;
        for (var i = 0; i < xmlNodeList.Count; i++)
        {
            var dataModel = new DataModel();
            dataModel.datas = new string[xmlNodeList[i].ChildNodes.Count];
            for (var j = 0; j < xmlNodeList[i].ChildNodes.Count; j++)
            {
                dataModel.datas[j] = xmlNodeList[i].ChildNodes[j].InnerText;
            }
            dataModelArr.Add(dataModel);
        }

        return dataModelArr;
    }

    /// <summary>
    /// Parses the file as plain XML with no decryption step.
    /// </summary>
    public List<DataModel> LoadXML(string filePath) {
        var dataModelArr = new List<DataModel>();
        if (!File.Exists(filePath))
        {
            return null;
        }

        var fileStream = new FileStream(filePath, FileMode.Open);
        var streamReader = new StreamReader(fileStream);
        var text = streamReader.ReadToEnd();
        streamReader.Close();
        fileStream.Close();
        var theXmlDoc = new XmlDocument();
        theXmlDoc.XmlResolver = null;
        theXmlDoc.LoadXml(text);
        var xmlNodeList = theXmlDoc.SelectSingleNode("root").ChildNodes;
        for (var i = 0; i < xmlNodeList.Count; i++)
        {
            var dataModel = new DataModel();
            dataModel.datas = new string[xmlNodeList[i].ChildNodes.Count];
            for (var j = 0; j < xmlNodeList[i].ChildNodes.Count; j++)
            {
                dataModel.datas[j] = xmlNodeList[i].ChildNodes[j].InnerText;
            }
            dataModelArr.Add(dataModel);
        }

        return dataModelArr;
    }
    //加载加密的XML文件（来自Resource）
    public List<DataModel> LoadXMLEncryptFromResources(string filePath) {
        var dataModelArr = new List<DataModel>();
        var text = Resources.Load<TextAsset>(filePath).text;
        // Decryption runs before parsing, so the asset must hold encrypted text like that produced
        // by the writers in this class.
        text = DataEncryption.Decrypt(text);
        var theXmlDoc = new XmlDocument();
        theXmlDoc.XmlResolver = null;
        theXmlDoc.LoadXml(text);
        var xmlNodeList = theXmlDoc.SelectSingleNode("root").ChildNodes;
        for (var i = 0; i < xmlNodeList.Count; i++)
        {
            var dataModel = new DataModel();
            dataModel.datas = new string[xmlNodeList[i].ChildNodes.Count];
            for (var j = 0; j < xmlNodeList[i].ChildNodes.Count; j++)
            {
                dataModel.datas[j] = xmlNodeList[i].ChildNodes[j].InnerText;
            }
            dataModelArr.Add(dataModel);
        }

        return dataModelArr;
    }

    //生成一个文档对象
    public void CreateXMLFromData(string filePath, DataModel theData, string nodeName) {
        // Returning early on an existing file keeps FileMode.CreateNew below from throwing, so
        // existing data is never overwritten here.
        if (File.Exists(filePath))
        {
            return;
        }

        var fileStream = new FileStream(filePath, FileMode.CreateNew);
        var streamWriter = new StreamWriter(fileStream);
        var text = string.Empty;
        text += "<root>";
        text = text + "<" + nodeName + ">";
        // Children are named info0, info1 and so on by index; the loaders rely only on their
        // order, not on these names.
        for (var i = 0; i < theData.datas.Length; i++)
        {
            text = text + "<info" + i + ">";
            // Values are escaped so that text containing < or & still loads back as written.
            text += SecurityElement.Escape(theData.datas[i]);
            text = text + "</info" + i + ">";
        }
        text = text + "</" + nodeName + ">";
        text += "</root>";
        // The whole document is encrypted as one string, so the file reads back only through a
        // loader that decrypts.
        text = DataEncryption.Encrypt(text);
        streamWriter.Write(text);

        streamWriter.Close();
        fileStream.Close();
    }

    /// <summary>
    /// Writes each model as its own nodeName element under root; an empty list gives just
    /// &lt;root&gt;&lt;/root&gt; before encryption.
    /// </summary>
    public void CreateXMLFromDataList(string filePath, List<DataModel> theDataList, string nodeName) {
        if (File.Exists(filePath))
        {
            return;
        }

        var fileStream = new FileStream(filePath, FileMode.CreateNew);
        var streamWriter = new StreamWriter(fileStream);
        var text = string.Empty;
        text += "<root>";
        for (var i = 0; i < theDataList.Count; i++)
        {
            text = text + "<" + nodeName + ">";
            for (var j = 0; j < theDataList[i].datas.Length; j++)
            {
                text = text + "<info" + j + ">";
                text += SecurityElement.Escape(theDataList[i].datas[j]);
                text = text + "</info" + j + ">";
            }
            text = text + "</" + nodeName + ">";
        }
        text += "</root>";
        text = DataEncryption.Encrypt(text);
        streamWriter.Write(text);

        streamWriter.Close();
        fileStream.Close();
    }

    public bool UpdateXML(string filePath, List<DataModel> theDataList) {
        return true;
    }

    public void UpdateXMLFormData(string filePath, DataModel theData, string nodeName) {
        // When the file is missing it is first created through CreateXMLFromData, and the
        // FileMode.Create open below then truncates and rewrites it in either case.
        if (!File.Exists(filePath))
        {
            CreateXMLFromData(filePath, theData, nodeName);
        }
        var fileStream = new FileStream(filePath, FileMode.Create);
        var streamWriter = new StreamWriter(fileStream);
        var text = string.Empty;
        text += "<root>";
        text = text + "<" + nodeName + ">";
        for (var i = 0; i < theData.datas.Length; i++)
        {
            text = text + "<info" + i + ">";
            text += SecurityElement.Escape(theData.datas[i]);
            text = text + "</info" + i + ">";
        }
        text = text + "</" + nodeName + ">";
        text += "</root>";
        text = DataEncryption.Encrypt(text);
        streamWriter.Write(text);

        streamWriter.Close();
        fileStream.Close();
    }

    public void UpdateXMLFormDataList(string filePath, List<DataModel> theDataList, string nodeName) {
        // Uses the same create-then-rewrite order as UpdateXMLFormData, but for a list of records,
        // each wrapped in its own nodeName element.
        if (!File.Exists(filePath))
        {
            CreateXMLFromDataList(filePath, theDataList, nodeName);
        }
        var fileStream = new FileStream(filePath, FileMode.Create);
        var streamWriter = new StreamWriter(fileStream);
        var text = string.Empty;
        text += "<root>";
        for (var i = 0; i < theDataList.Count; i++)
        {
            text = text + "<" + nodeName + ">";
            for (var j = 0; j < theDataList[i].datas.Length; j++)
            {
                text = text + "<info" + j + ">";
                text += SecurityElement.Escape(theDataList[i].datas[j]);
                text = text + "</info" + j + ">";
            }
            text = text + "</" + nodeName + ">";
        }
        text += "</root>";
        text = DataEncryption.Encrypt(text);
        streamWriter.Write(text);

        streamWriter.Close();
        fileStream.Close();
    }

    /// <summary>
    /// Returns true whether or not the file existed, so the result does not tell callers that
    /// anything was deleted.
    /// </summary>
    public bool DeleteXML(string filePath) {
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
        return true;
    }
}
