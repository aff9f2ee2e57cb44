/*
 * Builds a dictionary from a text table. Each line gets a new T, filled by its LoadText override
 * and stored under the id that override returns. Any exception, including a duplicate id rejected
 * by Add, logs the 1-based line number and the path, and the method then returns null in place of
 * the table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MetaDataBase
{
    public virtual int LoadText(String line)
    {
        return 0;
    }

    public static Dictionary<int, T> LoadTextTable<T>(String path) where T : MetaDataBase, new()
    {
        int lineNumber = 0;
        try
        {
            using (var reader = File.OpenText(path))
            {

                var dict = new Dictionary<int, T>();
                while (true)
                {
                    lineNumber++;
                    var line = reader.ReadLine();
                    // Reading stops at end of file or at the first empty line, so rows after a
                    // blank line are never loaded.
                    if (string.IsNullOrEmpty(line))
                        break;
                    var t = new T();
                    var id = t.LoadText(line);
                    dict.Add(id, t);
                }
                return dict;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("读表出错 行：{0} 文件：{1}", lineNumber, path));
            Debug.LogError(e);
        }
        return null;
    }
}
