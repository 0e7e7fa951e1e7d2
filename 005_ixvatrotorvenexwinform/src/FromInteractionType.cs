/*
 * Holds a type name and a selection flag as plain mutable properties without validation.
 */
namespace ixvatro.torvenex.winform
{
    public class FromInteractionType
    {
        /// <summary>
        /// Null until Typename is assigned.
        /// </summary>
        private string _typename;
        private bool _isSelect;

        public string Typename
        {
            get { return _typename; }
            set { _typename = value; }
        }

        public bool IsSelect
        {
            get { return _isSelect; }
            set { _isSelect = value; }
        }
    }
}
