/*
 * Static helpers that empty a folder and take names and extensions out of path strings by plain
 * string search, without checking the file system. IsImage builds on GetFileExtension, so both
 * share its no-dot rule.
 */
namespace Brilliant.Utility
{
    using System;
    using System.IO;
    using System.Web;

    /// <summary>
    /// Summary description for FileHelper
    /// </summary>
    public static class FileHelper
    {
        #region 删除指定文件夹及其子目录

        /// <summary>
        /// 删除指定文件夹下的文件及子目录
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static bool DeleteDir(string strPath)
        {
            // Any exception, such as a null path, a locked file or denied access, ends the method
            // with false, and anything deleted before the failure stays deleted.
            try
            {
                strPath = strPath.Trim().ToString();//strPath.Trim().ToString();先将strPat(指定文件夹)两边的的空格去掉再转换成字符串类型.
                // A folder that does not exist is not an error and still returns true. The folder
                // itself is kept and only its contents are removed.
                if (Directory.Exists(strPath))//判断是够存在此文件夹.
                {
                    //定义string数组，将指定文件夹里的目录存储到此数组中.
                    string[] strDirs = Directory.GetDirectories(strPath);
                    //定义string数组，将指定文件夹里的文件存储到此文件夹.
                    string[] strFiles = Directory.GetFiles(strPath);
                    //使用foreach语句循环删除strFiles数组里的文件与strDirs数组里的文件夹.                    
                    foreach (string strFile in strFiles)//循环删除文件.(注意：foreach语句不支持与strFiles数组中的进行添加或删除操作.)
                    {
                        // Both arrays were filled before any deletion, so the loops walk fixed
                        // lists that deleting does not change.
                        File.Delete(strFile);
                    }
                    foreach (string strDir in strDirs)//循环删除文件夹.
                    {
                        // Passing true removes each subfolder together with everything inside it.
                        Directory.Delete(strDir, true);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region 根据物理路径获取文件的真实名称
        /// <summary>
        /// 根据物理路径获取文件的真实名称
        /// </summary>
        /// <param name="filePhyPath"></param>
        /// <returns></returns>
        public static string GetFileNamePhy(string filePhyPath)
        {
            // LastIndexOf gives -1 when there is no backslash, so start is 0 and the whole string
            // is returned; for "C:\a\b.txt" the last backslash is at 4, so the result is "b.txt".
            // Forward slashes are not treated as separators here.
            int start = filePhyPath.LastIndexOf(@"\") + 1;
            return filePhyPath.Substring(start);
        }
        #endregion

        #region 根据虚拟目录获取文件的真实名称
        /// <summary>
        /// 根据虚拟目录获取文件的真实名称
        /// </summary>
        /// <param name="fileVirtualPath"></param>
        /// <returns></returns>
        public static string GetFileNameVirtual(string fileVirtualPath)
        {
            // A path ending in "/" gives an empty string, since start then equals the length.
            int start = fileVirtualPath.LastIndexOf("/") + 1;
            return fileVirtualPath.Substring(start);
        }
        #endregion

        #region 获取文件的后缀
        /// <summary>
        /// 获取文件的后缀
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetFileExtension(string fileName)
        {
            int start = fileName.LastIndexOf(".") + 1;
            // With no dot the whole name comes back rather than an empty string, so "README"
            // returns "README". Only the last dot counts: "a.tar.gz" gives "gz".
            if (start == 0)
            {
                return fileName;
            }
            return fileName.Substring(start);
        }
        #endregion

        #region 去除文件后缀名
        /// <summary>
        /// 去除文件后缀名
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string RemoveFileExtension(string fileName)
        {
            int index = fileName.LastIndexOf(".");
            // Only the text after the last dot is cut, so "a.tar.gz" becomes "a.tar".
            if (index < 0)
            {
                return fileName;
            }
            return fileName.Substring(0, index);
        }
        #endregion

        #region 检查文件是否是一种类型

        /// <summary>
        /// 检查文件是否是图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool IsImage(string fileName)
        {
            bool isImage = false;
            // Lowercasing lets "PHOTO.JPG" match "jpg". A name with no dot is compared whole, so a
            // file named just "png" counts as an image.
            string fileExtension = FileHelper.GetFileExtension(fileName).ToLower();//全部转换成小写
            string[] extensions = new[] { "jpg", "png", "gif", "jpeg", "bmp" };
            foreach (string extension in extensions)
            {
                if (fileExtension == extension)
                {
                    isImage = true;
                    break;
                }
            }
            return isImage;
        }

        #endregion
    }
}
