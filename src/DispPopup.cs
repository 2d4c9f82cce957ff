/*
 * Data for server-driven popups: type, icon, timing, title and message, plus a list of buttons.
 * Each button carries a label, an action code and a url. DispPopupInfoList wraps the popups
 * received in one batch.
 */
using System.Collections.Generic;

public class DispPopupButtonInfo {
	public DispPopupButtonInfo() {

	}


	public string name { set; get; }
	public int action { set; get; }
	public string url { set; get; }
};

public class DispPopupInfo {
	public DispPopupInfo() {

	}


	public int type { set; get; }
	public int icon { set; get; }
	public int timing { set; get; }
	public string title { set; get; }
	public string message { set; get; }
	public List<DispPopupButtonInfo> button { set; get; }
};

public class DispPopupInfoList {
	public DispPopupInfoList() {

	}


	public List<DispPopupInfo> list { set; get; }
};
