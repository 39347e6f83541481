/*
 * Builds throwaway input files in the temp folder for the tests. One builder makes an MS Project
 * XML schedule from pipe-separated task lines. The other writes a minimal one-sheet xlsx as raw
 * XML parts in a zip. Each builder takes a fresh path from NewPath and returns it, and nothing
 * here deletes the files. Text values pass through SecurityElement.Escape so they stay well-formed
 * XML.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;

namespace VdcModuleFived.Tests
{
    /// <summary>
    /// Small input files written for a test: MS Project XML and a one-sheet xlsx.
    /// </summary>
    public static class TestFiles
    {
        public static string NewPath(string extension)
        {
            // A new Guid per call keeps paths unique, so repeated or parallel tests do not
            // overwrite one another's files.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
        }

        /// <summary>
        /// A Project file: the summary task (outline 0), then one task per line
        /// "UID|outline|name|start|finish|fixed cost|group", empty parts left out. With a group
        /// field, the file declares the VdcGroup extended attribute.
        /// </summary>
        public static string MsProject(bool vdcGroup, params string[] tasks)
        {
            var xml = "<Project xmlns=\"http://schemas.microsoft.com/project\"><Name>Test</Name>";
            if (vdcGroup)
                xml += "<ExtendedAttributes><ExtendedAttribute><FieldID>188743731</FieldID><Alias>VdcGroup</Alias></ExtendedAttribute></ExtendedAttributes>";
            // The summary task with UID 0 is always written first, ahead of the given tasks.
            xml += "<Tasks><Task><UID>0</UID><Name>Test</Name><OutlineNumber>0</OutlineNumber></Task>";
            foreach (var task in tasks)
            {
                // Every line needs all seven parts, because p[6] is read in every case. For
                // example, "5|1|A|||0|" gives a UID, outline, name and zero cost, with no dates
                // and no group.
                var p = task.Split('|');
                xml += "<Task>" + Element("UID", p[0]) + Element("OutlineNumber", p[1]) + Element("Name", p[2]) + Element("Start", p[3])
                    + Element("Finish", p[4]) + Element("FixedCost", p[5]);
                // A task with a group part gets an extended attribute that carries it, under the
                // same field id as the declaration above.
                if (p[6] != "")
                    xml += "<ExtendedAttribute><FieldID>188743731</FieldID><Value>" + p[6] + "</Value></ExtendedAttribute>";
                xml += "</Task>";
            }
            return Write(".xml", xml + "</Tasks></Project>");
        }

        private static string Element(string name, string value)
        {
            // An empty part yields no element at all, so a missing date or cost is absent rather
            // than an empty tag; Escape turns characters such as & and < into entities.
            return value == "" ? "" : "<" + name + ">" + SecurityElement.Escape(value) + "</" + name + ">";
        }

        public static string Write(string extension, string text)
        {
            var path = NewPath(extension);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// An xlsx file with one sheet; a null cell is left empty, a number is written as one.
        /// </summary>
        public static string Xlsx(string sheetName, params object[][] rows)
        {
            const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            const string rels = "http://schemas.openxmlformats.org/package/2006/relationships";
            const string officeDocument = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            // Rows are numbered from 1, and a cell reference adds the column index to 'A', so
            // columns map to single letters. Strings go in as inline strings, so no shared-strings
            // part is needed. Other values are written in the invariant culture, so 2.5 stays 2.5
            // rather than 2,5.
            var sheet = string.Join("", rows.Select((row, r) => "<row r=\"" + (r + 1) + "\">" + string.Join("", row.Select((value, c) =>
            {
                var reference = (char)('A' + c) + (r + 1).ToString();
                // A null cell is left out, leaving a gap in the row.
                if (value == null)
                    return "";
                if (value is string)
                    return "<c r=\"" + reference + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape((string)value) + "</t></is></c>";
                return "<c r=\"" + reference + "\"><v>" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) + "</v></c>";
            })) + "</row>"));
            var path = NewPath(".xlsx");
            // Disposing the archive writes the zip's central directory; the path is returned only
            // after that.
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // The content types map each part. The root relationship points to the workbook,
                // and the workbook's rId1 relationship points to the single sheet.
                Add(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                    + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Add(zip, "_rels/.rels", "<Relationships xmlns=\"" + rels + "\"><Relationship Id=\"rId1\" Type=\"" + officeDocument
                    + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Add(zip, "xl/workbook.xml", "<workbook xmlns=\"" + main + "\" xmlns:r=\"" + officeDocument + "\"><sheets><sheet name=\""
                    + SecurityElement.Escape(sheetName) + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Add(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + rels + "\"><Relationship Id=\"rId1\" Type=\"" + officeDocument
                    + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Add(zip, "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"" + main + "\"><sheetData>" + sheet + "</sheetData></worksheet>");
            }
            return path;
        }

        private static void Add(ZipArchive zip, string name, string text)
        {
            // Disposing the writer flushes the text and closes the entry stream before the next
            // entry is created.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                writer.Write(text);
        }
    }
}
