/*
 * Reads and edits a line-based settings file divided into bracketed sections. ReadInfo scans the
 * file once and keeps the key lines of the requested section in the shared buffer theText. GetVal
 * and GetArr then query that buffer without touching the file, so ReadInfo must run first, and
 * their answers reflect the file as it was then. Writing is separate: WriteInfo only records the
 * target section in wNode, and each SetVal call rewrites the whole file from a backup copy,
 * replacing or inserting one key line in that section. Both paths require FileName to name an
 * existing file.
 */
using System;
using System.IO;
namespace pelvetor
{
    /// <summary>
    /// ini文件类操作
    /// 适合.NET C#
    /// </summary>

    public class IniFile
    {
        /// <summary>
        /// 构造文件路径
        /// </summary>
        private string FileName;

       /// <summary>
       /// 无文件名为引参的构造
       /// </summary>
        public IniFile()
        {
            // Leaves the path blank, so ReadInfo throws until FilePath is set.
            FileName = "";
        }
        /// <summary>
        /// 有文件名为引参的构造函数
        /// </summary>
        /// <param name="Path">文件路径名</param>
        public IniFile(string Path)
        {
            // The path is accepted only if the file exists at construction time; otherwise the
            // thrown message ends with the path.
            if (File.Exists(Path))
                FileName = Path;
            else throw new Exception(TextCodec.FromBase64Unicode("") + Path);
        }
        /// <summary>
        /// 设置文件路径
        /// </summary>
        public string FilePath
        {
            get { return FileName; }
            // The setter does no existence check; ReadInfo and SetVal check the file when they
            // run.
            set { FileName = value; }
        }
        private string theNode;//存放节点
        private string theText;//存放文本件中内容
        /// <summary>
        /// 读取节点中信息并保存成第二属性
        /// </summary>
        /// <param name="Node">列节点名称</param>
        public void ReadInfo(string Node)
        {
            if (FileName == "") //构造函数没有设置 文件名 或者 没有设置FilePath属性
            {
                throw new Exception(TextCodec.FromBase64Unicode(""));
            }
            if (!File.Exists(FileName))
            {
                throw new Exception(TextCodec.FromBase64Unicode("") + FileName);
            }
            // theNode and theText are overwritten, so each call replaces the results of the
            // previous one.
            theNode = Node;
            FileInfo fi = new FileInfo(FileName);
            StreamReader txtr = fi.OpenText();
            string cLine;//文本读写行
            bool istheNode = false;//是否为指定节点
            theText = "";

            while (true)//循环读取
            {
                cLine = txtr.ReadLine();
                if (cLine == null) break;//为空说明无文本可读
                cLine = cLine.Trim();
                if (cLine == "") continue;//读取的数据为空列
                // Lines that begin with the encoded marker are skipped entirely.
                if (cLine.IndexOf(TextCodec.FromBase64Unicode("LwAvAA==")) == 0) continue;//不处理注释的数据
                //// 处理注释中的数据
                if (cLine.IndexOf(TextCodec.FromBase64Unicode("LwAvAA==")) > 0)
                {
                    // When the marker appears later in the line, every occurrence is replaced with
                    // a second encoded string, and only the text before the first '\r' is kept and
                    // trimmed.
                    cLine = cLine.Replace(TextCodec.FromBase64Unicode("LwAvAA=="), TextCodec.FromBase64Unicode("DQA="));
                    cLine = cLine.Split('\r')[0];
                    cLine = cLine.Trim(); //去除前后空格
                }

                //新节点开始

                if (cLine[0] == '[')
                    if (cLine == TextCodec.FromBase64Unicode("WwA=") + theNode + TextCodec.FromBase64Unicode("XQA="))
                        istheNode = true;
                    else istheNode = false;//找到参数指定的节点位置
                else if (cLine.IndexOf(TextCodec.FromBase64Unicode("PQA=")) > 0)
                {
                    if (istheNode)  //如果是该新节点
                        theText = theText + cLine + TextCodec.FromBase64Unicode("DQA=");
                }
            }
            txtr.Close();
        }
        /// <summary>
        /// 由指定键名获得键值
        /// </summary>
        /// <param name="KeyName">键名</param>
        /// <returns>获得的键值</returns>
        public string GetVal(string KeyName)
        {
            // Throws when nothing was collected, including when the section is missing or holds no
            // key lines.
            if (theText == "")
            {
                throw new Exception(TextCodec.FromBase64Unicode(""));
            }
            string mRe = "";
            // The trimmed buffer is stored back into theText, so later calls see it already
            // trimmed.
            theText = theText.Trim();
            string[] str = theText.Split('\r');
            // Matching is a prefix test for KeyName followed by the separator. If several lines
            // match, the last one wins, and no match returns the blank initial value. For a line
            // made of KeyName, the separator and abc, the result is abc.
            for (int i = 0; i < str.Length; i++)
                if (str[i].IndexOf(KeyName + TextCodec.FromBase64Unicode("PQA=")) == 0) mRe = str[i].Substring((KeyName + TextCodec.FromBase64Unicode("PQA=")).Length);
            return mRe;
        }
        /// <summary>
        /// 获取ini文件节点数据
        /// </summary>
        /// <returns>节点字符串数组</returns>
        public string[] GetArr()
        {
            if (theText == "")
            {
                throw new Exception(TextCodec.FromBase64Unicode(""));
            }
            theText = theText.Trim();
            // Returns each collected line whole, key and value together.
            string[] str = theText.Split('\r');
            return str;
        }
        private string wNode;//设置要写入的节点
        /// <summary>
        /// 设置要写入的节点
        /// </summary>
        /// <param name="NodName">一个节点名</param>
        public void WriteInfo(string NodName)
        {
            // Only records the section name; nothing is checked or written until SetVal.
            wNode = NodName;
        }
        /// <summary>
        /// 向指定节点写入数据value，数据以键名为key存储
        /// </summary>
        /// <param name="KeyName">键名</param>
        /// <param name="KeyVal">键值</param>
        public void SetVal(string KeyName, string KeyVal)
        {

            if (wNode == "")
            {
                throw new Exception(TextCodec.FromBase64Unicode(""));
            }
            if (!File.Exists(FileName))
            {
                throw new Exception(TextCodec.FromBase64Unicode("") + FileName);
            }
            // The original is first copied to a .bak file beside it, overwriting any earlier copy.
            // The writer below truncates the original, so all reading must come from the copy.
            string   tempFile = FileName+".bak";
            File.Copy(FileName, tempFile, true);  //备份原来的设置文件
            FileInfo fi = new FileInfo(tempFile); //新备份的文件
            using (StreamReader txtr = fi.OpenText())
            using (StreamWriter sw = new StreamWriter(FileName, false))
            {
                string cLine;//临时行
                bool isNode = false;//是否为指定节点
                bool isSet = false;//是否已写入键值
                // The replacement line is KeyName, the encoded separator and KeyVal.
                string keyLine = KeyName + TextCodec.FromBase64Unicode("PQA=") + KeyVal;//要写入的行

                while (true)
                {
                    cLine = txtr.ReadLine();
                    if (cLine == null) break;
                    cLine = cLine.Trim();
                    // Blank lines are kept as empty lines, and every copied line is written
                    // trimmed.
                    if (cLine == "")  //如果当前行空白则写入一空行
                    {
                        sw.WriteLine();
                        continue;
                    }
                    if (cLine.IndexOf(TextCodec.FromBase64Unicode("LwAvAA==")) == 0)
                    {
                        sw.WriteLine(cLine);
                        continue;
                    }
                    //// 处理注释中的数据
                    if (cLine.IndexOf(TextCodec.FromBase64Unicode("LwAvAA==")) > 0)
                    {
                        // Text after an inline marker is split off. Each piece after the first is
                        // written on its own line prefixed with the marker, before the remaining
                        // first piece is processed.
                        cLine = cLine.Replace(TextCodec.FromBase64Unicode("LwAvAA=="), TextCodec.FromBase64Unicode("DQA="));
                        for (int i = 1; i < cLine.Split('\r').Length; i++)
                            sw.WriteLine(TextCodec.FromBase64Unicode("LwAvAA==") + cLine.Split('\r')[i]);
                        cLine = cLine.Split('\r')[0];
                        cLine = cLine.Trim();
                    }

                    //新节点开始

                    if (cLine[0] == '[')
                    {
                        // Reaching a new header while still in the target section without a match
                        // inserts the key line at the end of that section, before the next header.
                        if (isNode && !isSet)  //该节点中没有此键，在节点末尾写入
                        {
                            sw.WriteLine(keyLine);
                            isSet = true;
                        }
                        if (cLine == TextCodec.FromBase64Unicode("WwA=") + wNode + TextCodec.FromBase64Unicode("XQA="))
                            isNode = true;
                        else isNode = false;
                        sw.WriteLine(cLine);
                    }
                    else if (cLine.IndexOf(KeyName + TextCodec.FromBase64Unicode("PQA=")) == 0 && isNode)
                    {
                        // An existing key line inside the target section is replaced by the new
                        // line.
                        sw.WriteLine(keyLine);
                        isSet = true;
                    }
                    else 
                        sw.WriteLine(cLine);
                    
                    
                }
                // When the target section is the last in the file, the key is appended at the end.
                // If the section never appears, the file is rewritten without the key.
                if (isNode && !isSet)  //该节点在文件末尾且没有此键
                    sw.WriteLine(keyLine);

                // 释放对象
                txtr.Close();
                sw.Close();
            }
            // The backup is removed only after the rewrite completes; if an exception escapes
            // earlier, the .bak file stays beside the original.
            File.Delete(tempFile);
        }
    }
}
