/*
 * Saves and loads an object of any type T as an XML file with XmlSerializer, logging any failure
 * through Log.Write and then rethrowing it.
 */
using System;




using System.Xml.Serialization;

using System.IO;




namespace CommonUtils

{
    public class XmlHelper

    {

        /// <summary>
        /// FileMode.Create overwrites an existing file; if the stream cannot be opened, s stays
        /// null and finally has nothing to close.
        /// </summary>
        public static void WriteXmlFlie<T>(string filePath, T configure)
        {

            Stream s = null;

            try
            {

                s = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite);

                //工具序列化对象  

                XmlSerializer xs = new XmlSerializer(typeof(T), new Type[] { typeof(T) });


                //把对象序列化到xml文件中  

                xs.Serialize(s, configure);
            }
            catch (Exception ex)
            {

                Log.Write(Log.LogType.Err, ex.StackTrace, ex.Message, "保存安装配置时出错");

                throw;

            }
            finally
            {

                if (s != null)
                {

                    s.Flush();

                    s.Close();

                }

            }

        }



        /// <summary>
        /// A missing file is not an error: msg gets the path and a new T is returned. On success
        /// msg stays null; read or parse errors are logged and rethrown.
        /// </summary>
        public static T ReadXmlFlie<T>(string filePath, out string msg) where T : new()
        {

            msg = null;

            if (!File.Exists(filePath))
            {

                msg = "找不到文件:" + filePath;

                return new T();

            }

            Stream s = null;

            T model = default(T);

            try
            {

                s = new FileStream(filePath, FileMode.Open, FileAccess.Read);



                //工具序列化对象  

                XmlSerializer xs = new XmlSerializer(typeof(T), new Type[] { typeof(T) });



                // The cast assumes the document's root holds a T; a mismatch throws and goes to
                // the catch.
                model = (T)xs.Deserialize(s);
            }
            catch (Exception ex)
            {

                Log.Write(Log.LogType.Err, ex.StackTrace, ex.Message, "xml读取出错!");

                throw;

            }
            finally
            {

                if (s != null)
                {

                    s.Close();

                }

            }

            return model;

        }



    }

}
