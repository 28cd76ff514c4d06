/*
 * Asset listing comment entries, each tying a game event and an optional condition to a comment.
 * The comment system manager reads it.
 */
using System;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Comments/CommentDatabase", order = 0)]
    public class CommentDatabase : ScriptableObject
    {
        [Serializable]
        public class CommentDatabaseObject
        {
            public GameEvent Event;
            /// <summary>
            /// Null means the entry is a candidate for every event.
            /// </summary>
            public BaseCommentCondition Condition;
            public Comment Comment;
        }

        public CommentDatabaseObject[] Comments;
    }
}
