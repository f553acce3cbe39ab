namespace Sydario.extjs.docs.contract
{
    public partial class HtDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htdetail;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox htdetailidlabel;
    }
}
