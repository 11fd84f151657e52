// Stand-in for the printers: the LEDM XML namespaces, as Ixvevo.DataCollection's Enums/Enums.cs and PrintScanDoctor's Enums/Constants.cs name them.
using System.Xml.Linq;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// XML namespaces of the LEDM documents.
    /// </summary>
    public static class LedmNames
    {
        public static readonly XNamespace Dd = "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/";
        public static readonly XNamespace Io = "http://www.hp.com/schemas/imaging/con/ledm/iomgmt/2008/11/30";
        public static readonly XNamespace Map = "http://www.hp.com/schemas/imaging/con/ledm/resourcemap/2009/01/27";
        public static readonly XNamespace Wifi = "http://www.hp.com/schemas/imaging/con/wifi/2009/06/26";
        public static readonly XNamespace Fwudyn = "http://www.hp.com/schemas/imaging/con/ledm/firmwareupdatedyn/2010/12/12";
        public static readonly XNamespace Prdcfgdyn = "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05";
        public static readonly XNamespace Dd3 = "http://www.hp.com/schemas/imaging/con/dictionaries/2009/04/06";

        /// <summary>
        /// A resource reference: map:ResourceNode with its link and type.
        /// </summary>
        public static XElement ResourceNode(string uri, XElement type)
        {
            return new XElement(Map + "ResourceNode",
                new XElement(Map + "ResourceLink", new XElement(Map + "ResourceURI", uri)),
                new XElement(Map + "ResourceType", type));
        }

        /// <summary>
        /// The document as text, with its declaration.
        /// </summary>
        public static string Text(XElement root)
        {
            return new XDocument(new XDeclaration("1.0", "UTF-8", null), root).Declaration + "\n" + root;
        }
    }
}
