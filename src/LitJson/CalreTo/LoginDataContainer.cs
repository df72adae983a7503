/*
 * Holds login-bonus display data as public fields. LitJson's JsonMapper reads and writes these
 * fields by name, so each field name is also a JSON key. The normal sheet and three numbered
 * special sheets repeat one pattern: a type, an array of LoginStampContainer rewards, a day
 * counter, messages and four image strings. The special sheets add a limit string. Further groups
 * cover a tlb sheet with left and right character images, a CB-linked sheet with three messages,
 * and an array of LimitedCampaignContainer entries.
 */
namespace LitJson.CalreTo
{
    public class LoginDataContainer
    {
        public int is_first_login;        // 初回ログインである
        public int normal_login_stamp_type;
        public LoginStampContainer[] normal_login_stamp;
        public int normal_login_stamp_day;
        public string normal_login_stamp_msg1;
        public string normal_login_stamp_msg2;
        public string normal_login_stamp_image_title;
        public string normal_login_stamp_image_bg;
        public string normal_login_stamp_image_char;
        public string normal_login_stamp_image_eff;

        /// <summary>
        /// The three special sheets repeat this block with a numeric suffix, and renaming any field
        /// changes the JSON key it maps to.
        /// </summary>
        public int sp_login_stamp1_type;
        public LoginStampContainer[] sp_login_stamp1;
        public int sp_login_stamp1_day;
        public string sp_login_stamp1_msg1;
        public string sp_login_stamp1_msg2;
        public string sp_login_stamp1_limit;
        public string sp_login_stamp1_image_title;
        public string sp_login_stamp1_image_bg;
        public string sp_login_stamp1_image_char;
        public string sp_login_stamp1_image_eff;

        public int sp_login_stamp2_type;
        public LoginStampContainer[] sp_login_stamp2;
        public int sp_login_stamp2_day;
        public string sp_login_stamp2_msg1;
        public string sp_login_stamp2_msg2;
        public string sp_login_stamp2_limit;
        public string sp_login_stamp2_image_title;
        public string sp_login_stamp2_image_bg;
        public string sp_login_stamp2_image_char;
        public string sp_login_stamp2_image_eff;

        public int sp_login_stamp3_type;
        public LoginStampContainer[] sp_login_stamp3;
        public int sp_login_stamp3_day;
        public string sp_login_stamp3_msg1;
        public string sp_login_stamp3_msg2;
        public string sp_login_stamp3_limit;
        public string sp_login_stamp3_image_title;
        public string sp_login_stamp3_image_bg;
        public string sp_login_stamp3_image_char;
        public string sp_login_stamp3_image_eff;

        public LoginStampContainer[] tlb_stamp;
        public int tlb_day;
        public string tlb_msg;
        public string tlb_image_title;
        public string tlb_image_bg;
        public string tlb_image_eff;

        public string tlb_image_l_char;
        public int tlb_image_l_char_num;
        public string tlb_image_r_char;
        public int tlb_image_r_char_num;

        // CB連動ログイン
        public LoginStampContainer[] cb_login_stamp;
        public int cb_login_stamp_day;
        public string cb_login_msg1;
        public string cb_login_msg2;
        public string cb_login_msg3;

        // 限定キャンペーン
        public LimitedCampaignContainer[] limited_campaign;


        /// <summary>
        /// JsonMapper can create the object through this empty constructor before filling fields;
        /// with no initializers, arrays and strings stay null until the JSON supplies them.
        /// </summary>
        public LoginDataContainer()
        {
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
