namespace Sydario.extjs.docs.kh
{
    public partial class khexcel
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.Literal HiddenOut;
    }
}
