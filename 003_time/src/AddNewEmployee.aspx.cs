/*
 * Exposes the page's master as MasterPage and attaches Page_Load to Load during initialization.
 */
using System;
using System.Diagnostics;
using System.Web.UI;

public partial class AddNewEmployee : BasePageExtended
{
    public MasterPage Master
    {
        get { return (MasterPage)base.Master; }
    }
	
	protected override void OnInit(EventArgs e) {
		// The handler is attached before base initialization runs, so it is in place for Load.
		this.InitializeComponent();
		base.OnInit(e);
	}
	
	[DebuggerStepThrough]
	private void InitializeComponent() {
		this.Load += new EventHandler(this.Page_Load);
	}
}
