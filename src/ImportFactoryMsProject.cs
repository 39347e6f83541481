/*
 * Exported through MEF as an IVdcImportFactory for MS Project XML files. AskCompatibility accepts
 * a file only if it loads as XML with a root element named Project in the project schema
 * namespace. Import passes the file name to ImportHandlerMsProject, which fills the current view
 * model's schedule, and returns null; it ignores the parameters and the progress callback.
 */
using System;
using System.ComponentModel.Composition;
using VdcCommon;
using VdcObjects;
using System.Xml;
using ProgressInfo;

namespace VdcModuleFived
{
    [Export(typeof(IVdcImportFactory))]
    public class ImportFactoryMsProject : VdcImportBaseFactory
    {
        public ImportFactoryMsProject()
        {
            Id = "5dMsProject";
            Description = "MS Project XML files";
            Extensions.Add("xml");
        }
        public override IVdcImport CreateNewImport()
        {
            return new VdcImportMsProject();
        }

        public override IVdcImport Import(string Filename, string Parameters, IProgressCallback progress)
        {
            ImportHandlerMsProject.ImportDataFromMsProject(Filename);
            return null;
            
        }

        public override bool AskCompatibility(string Filename)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // External resolution is off, so loading does not fetch DTDs or external entities
                // named in the file.
                doc.XmlResolver = null;

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("ns", "http://schemas.microsoft.com/project");

                doc.Load(Filename);


                if (doc != null)
                {
                    if (doc.DocumentElement != null)
                    {
                        if (doc.DocumentElement.Name != null)
                        {
                            if (doc.DocumentElement.Name == "Project" && doc.DocumentElement.NamespaceURI == "http://schemas.microsoft.com/project")
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any load failure, such as a missing file or malformed XML, counts as not
                // compatible.
                return false;
            }
            return false;
        }
    }
}
