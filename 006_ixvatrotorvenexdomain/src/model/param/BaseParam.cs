/*
 * Wraps request data of type T together with a short language name, an async flag and the boss
 * setting, all filled in when the object is built.
 */
using ixvatro.component;

namespace ixvatro.torvenex.domain.model.param {
    public class BaseParam<T> {
        public BaseParam() {
            // Lower-casing makes the match case-insensitive, so "EN-US" gives "en"; any other
            // culture falls back to zh.
            switch (CultureHelper.lang.ToLower()) {
                case "zh-cn":
                    lang = Lang.zh.ToString();
                    break;
                case "tw-cn":
                    lang = Lang.tw.ToString();
                    break;
                case "en-us":
                    lang = Lang.en.ToString();
                    break;
                default:
                    lang = Lang.zh.ToString();
                    break;
            }
            async = false;
        }

        /// <summary>
        /// This is a bool value read once per instance, so a later change in DomainCache does not
        /// reach objects already built.
        /// </summary>
        public bool boss = DomainCache.ActivationBossModel;

        public string lang { get; set; }
        /// <summary>
        /// 异步
        /// </summary>
        public bool async { get; set; }
        /// <summary>
        /// 模型数据
        /// </summary>
        public T data { get; set; }
    }
}
