/*
 * Discovers presentation templates on disk and reads each one's display name and description. List
 * scans every subfolder of the Templates directory under the application base directory for *.opt
 * files. It opens each file as a Jet OLE DB database and caches the resulting array for later
 * lookups. FindByName and FindBySize search that cached array, and AsPresentation turns a chosen
 * template into a Presentation by loading its file.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using Util.Data;

namespace Valbetro.Model
{
	public sealed class Template
	{
        public const string DEFAULT_EXTENSION = "opt";
        public static readonly string TEMPLATE_DIR = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
		private const string PREVIEW_IMAGE_FILENAME = "preview.jpg";

        private string _folderName;
		private string _fileName;

        /// <summary>
        /// Shared by every Template constructor to run its scalar queries.
        /// </summary>
        private static SqlHelper _helper = new SqlHelper(DataProviderName.CONST_DEFAULT_DATAPROVIDER);
        /// <summary>
        /// Filled by the first List call that finds the template directory and not refreshed
        /// afterwards, so templates added later stay unseen.
        /// </summary>
        private static Template[] _list = null;

        /// <summary>
        /// Uses an exact, case-sensitive match on TemplateName and returns the first hit in folder
        /// scan order, or null.
        /// </summary>
        public static Template FindByName(string name_)
        {
            foreach (Template template_ in List())
            {
                if (template_.TemplateName.Equals(name_))
                {
                    return template_;
                }
            }

            return null;
        }

        /// <summary>
        /// Tries "Blank Presentation" followed by zero to five spaces and then WxH, returning the
        /// first match. For a 1024x768 size it looks for "Blank Presentation1024x768", then "Blank
        /// Presentation 1024x768", and so on up to five spaces. It returns null if none of the six
        /// names matches.
        /// </summary>
        public static Template FindBySize(Size sizeIn)
        {
            string szPageSize = string.Format("{0}x{1}", sizeIn.Width, sizeIn.Height);

            // 1
            string s = "Blank Presentation" + szPageSize;
            foreach (Template template_ in List())
            {
                if (template_.TemplateName.Equals(s))
                {
                    return template_;
                }
            }

            // 2
            s = "Blank Presentation " + szPageSize;
            foreach (Template template_ in List())
            {
                if (template_.TemplateName.Equals(s))
                {
                    return template_;
                }
            }

            // 3
            s = "Blank Presentation  " + szPageSize;
            foreach (Template template_ in List())
            {
                if (template_.TemplateName.Equals(s))
                {
                    return template_;
                }
            }

            // 4
            s = "Blank Presentation   " + szPageSize;
            foreach (Template template_ in List())
            {
                if (template_.TemplateName.Equals(s))
                {
                    return template_;
                }
            }

            // 5
            s = "Blank Presentation    " + szPageSize;
            foreach (Template template_ in List())
            {
                if (template_.TemplateName.Equals(s))
                {
                    return template_;
                }
            }

            // 6
            s = "Blank Presentation     " + szPageSize;
            foreach (Template template_ in List())
            {
                if (template_.TemplateName.Equals(s))
                {
                    return template_;
                }
            }

            return null;
        }

        /// <summary>
        /// While the directory is missing, an empty array is returned and nothing is cached, so a
        /// later call scans again.
        /// </summary>
        public static Template[] List()
        {
            if (_list == null)
            {
                string folderName_ = TEMPLATE_DIR;

                if (!Directory.Exists(folderName_))
                {
                    return new Template[0];
                }

                //Get a listing of all the files in all the directories
                ArrayList list = new ArrayList();

                if (Directory.Exists(folderName_))
                {
                    foreach (string sFolder in Directory.GetDirectories(folderName_))
                    {
                        // Only files directly inside first-level subfolders are considered; files
                        // in the Templates directory itself or nested deeper are skipped.
                        foreach (string sModelFile in Directory.GetFiles(sFolder, "*." + DEFAULT_EXTENSION))
                        {
                            // Any failure opening or querying one file drops that file silently,
                            // and the scan goes on with the rest.
                            try
                            {
                                Template t = new Template(sFolder, (new FileInfo(sModelFile)).Name);
                                // Set here rather than in the constructor, so a Template created
                                // through Load reports HasPreview as false.
                                t._hasPreview = File.Exists(Path.Combine(sFolder, PREVIEW_IMAGE_FILENAME));
                                list.Add(t);
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                _list = (Template[])list.ToArray(typeof(Template));
            }

            return _list;
        }

	    /// <summary>
	    /// Clears only the ReadOnly bit and keeps the file's other attributes before handing the
	    /// path to Presentation.Load. A missing file throws from File.GetAttributes.
	    /// </summary>
	    public Presentation AsPresentation(object sender)
		{
            string fullFileName_ = Path.Combine(FolderName, FileName);
            FileAttributes attributes_ = File.GetAttributes(fullFileName_);
            attributes_ &= ~FileAttributes.ReadOnly;
            File.SetAttributes(fullFileName_, attributes_);
			return Presentation.Load(sender, fullFileName_);
		}

		/// <summary>
		/// Opens the file and reads its name and description straight away, so a file that cannot
		/// be opened throws here.
		/// </summary>
		public static Template Load(string folderName, string fileName)
		{
			return new Template(folderName, fileName);
		}

		private Template(string folderName, string fileName)
		{
            _folderName = folderName;
			_fileName = fileName;

            string fullFileName_ = Path.Combine(_folderName, _fileName);

			// The placeholder is replaced by the full path of the .opt file, which Jet opens as
			// the database.
			string connString_ = "Provider=Microsoft.Jet.OLEDB.4.0;Password='';User ID=Admin;Data Source=" + @"[[[DatabaseName]]]" + ";";
            connString_ = connString_.Replace(@"[[[DatabaseName]]]", fullFileName_);
			using (IDbConnection connection_ = new OleDbConnection(connString_))
			{
				connection_.Open();

				string sqlQuery_ = "SELECT Value FROM APP_VARIABLES WHERE Name='TemplateName'";
				object val_ = _helper.ExecuteScalar(connection_, CommandType.Text, sqlQuery_);
				// A null scalar (no matching row) leaves the field at its default.
				if (val_ != null)
				{
					_templateName = val_.ToString();
				}

				sqlQuery_ = "SELECT Value FROM APP_VARIABLES WHERE Name='TemplateDescription'";
				val_ = _helper.ExecuteScalar(connection_, CommandType.Text, sqlQuery_);
				if (val_ != null)
				{
					_description = val_.ToString();
				}

				connection_.Close();
			}
		}

        private bool _hasPreview = false;
		public bool HasPreview
		{
			get
			{
				return _hasPreview;
			}
		}

		/// <summary>
		/// Built from the folder whether or not the image exists, so check HasPreview first.
		/// </summary>
		public string PreviewFileName
		{
			get
			{
				return Path.Combine(FolderName, PREVIEW_IMAGE_FILENAME);
			}
		}

		/// <summary>
		/// Remains this default when APP_VARIABLES has no TemplateName row.
		/// </summary>
		private string _templateName = "(Unknown Template)";
		public string TemplateName
		{
			get
			{
				return _templateName;
			}
		}

		private string _description = string.Empty;
		public string Description
		{
			get
			{
				return _description;
			}
		}

		public string FolderName
		{
			get
			{
                return _folderName;
            }
		}

		public string FileName
		{
			get
			{
				return _fileName;
			}
		}
    }
}
