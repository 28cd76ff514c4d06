/*
 * Asset naming the dialogue node the comment system starts when this comment is picked.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Comments/Comment", order = 0)]
    public class Comment : ScriptableObject
    {
        public string CommentNode = "";
    }
}
