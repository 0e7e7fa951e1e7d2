/*
 * Reply sent back to the browser: a success flag, error text, a data string and a download flag,
 * exposed through DataMember properties.
 */
using System.Runtime.Serialization;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 与浏览器通信时用的响应类
    /// </summary>
    [DataContract] public class LocaReValue {
        private bool _isok;
        /// <summary>
        /// Both strings start empty rather than null, so a reply built with new always has non-null
        /// error and data text.
        /// </summary>
        private string _erro = string.Empty;
        private string _data = string.Empty;
        private bool _isDownLoad;
        [DataMember]
        public bool Isok {
            get { return _isok; }
            set { _isok = value; }
        }

        [DataMember]
        public string Erro {
            get { return _erro; }
            set { _erro = value; }
        }

        [DataMember]
        public string Data {
            get { return _data; }
            set { _data = value; }
        }

        [DataMember]
        public bool IsDownLoad {
            get { return _isDownLoad; }
            set { _isDownLoad = value; }
        }
    }
}
