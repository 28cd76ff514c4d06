/*
 * Writes every node under the configured root nodes to a JSON array file. Each node becomes one
 * object holding its asset name as code, its id, an empty name and description, and a fixed pass
 * value of 0.7.
 */
using UnityEngine;

namespace WELVAZA
{
    public class AdaptationJSONifier : MonoBehaviour
    {
        public GameSettings gameSettings;

        public void JSONifyAdaptationNodes(string path)
        {
            var nodes = new System.Collections.Generic.List<AdaptationNode>();
            // Each root receives the list built so far, and its result replaces that list, so
            // nodes from all roots gather in root order.
            foreach (var root in gameSettings.AdaptationRootNodes)
            {
                Debug.Log(root.name);
                nodes = root.ListAllChildNodes(nodes);
            }

            var strings = new System.Collections.Generic.List<string>();

            foreach (var node in nodes)
            {
                var nodeStr = $"{{\"code\" : \"{node.name}\", \"id\" : \"{node.Id}\", \"name\": \"\", \"description\": \"\", \"passProgressValue\": 0.7}}";
                strings.Add(nodeStr);
            }

            var fileStr = string.Join(",\n", strings);
            fileStr = "[" + fileStr + "]";

            // An empty path writes to the app's persistent data folder. Otherwise path is taken as
            // a folder, so "out" becomes "out/adaptation-nodes.json", and any file already there
            // is overwritten.
            if (string.IsNullOrEmpty(path))
            {
                path = System.IO.Path.Combine(Application.persistentDataPath, "adaptation-nodes.json");
            }
            else
            {
                path = System.IO.Path.Combine(path, "adaptation-nodes.json");
            }
            
            System.IO.File.WriteAllText(path, fileStr);
            Debug.Log("JSON file saved to: " + path);
        }
    }
}
