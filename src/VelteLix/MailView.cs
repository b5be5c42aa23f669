using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the mail screen. The list, read, fight report and write panels all sit in one name
	/// list.
	/// </summary>
	public class MailView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIImageButton VoiceChatButton;	// Anchor - 3 UIImageButton - 2 UIButton - 2 Widget - 4
		public UIPanel MailListPanel;	// Anchor - 4 Widget - 5 Panel - 3
		public UIPanel GridList;	// Anchor - 5 Widget - 6 Panel - 4
		public UIGrid Grid;	// Anchor - 6 UIGrid - 1
		public UIScrollBar GridListScrollBar;	// Anchor - 7 UIScrollBar - 1 Widget - 7
		/// <summary>
		/// MailRecvPanel and MailFightPanel have parallel fields, such as GoBackButton and
		/// FightGoBackButton, and MailData... and FightData.... Their distinct names keep them
		/// apart in the single list.
		/// </summary>
		public UIPanel MailRecvPanel;	// Anchor - 8 Widget - 8 Panel - 5
		public UIImageButton DeleteMailButton;	// Anchor - 9 UIImageButton - 3 UIButton - 3 Widget - 9
		public UIImageButton GoBackButton;	// Anchor - 10 UIImageButton - 4 UIButton - 4 Widget - 10
		public UIPanel MailDataPanel;	// Anchor - 11 Widget - 11 Panel - 6
		public UILabel MailDataMessage;	// Anchor - 12 UILabel - 1 Widget - 12
		public UILabel MailDataSendName;	// Anchor - 13 UILabel - 2 Widget - 13
		public UILabel MailDataTitle;	// Anchor - 14 UILabel - 3 Widget - 14
		public UILabel MailDataLabel;	// Anchor - 15 UILabel - 4 Widget - 15
		public UIImageButton MailInfoButton;	// Anchor - 16 UIImageButton - 5 UIButton - 5 Widget - 16
		public UIPanel MailMenuPanel;	// Anchor - 17 Widget - 17 Panel - 7
		public UIImageButton RecvPersonalButton;	// Anchor - 18 UIImageButton - 6 UIButton - 6 Widget - 18
		public UIImageButton RefreshButton;	// Anchor - 19 UIImageButton - 7 UIButton - 7 Widget - 19
		public UIImageButton WriteMailButton;	// Anchor - 20 UIImageButton - 8 UIButton - 8 Widget - 20
		public UIImageButton RecvSystemButton;	// Anchor - 21 UIImageButton - 9 UIButton - 9 Widget - 21
		public UIImageButton RecvReportButton;	// Anchor - 22 UIImageButton - 10 UIButton - 10 Widget - 22
		public UIPanel MailFightPanel;	// Anchor - 23 Widget - 23 Panel - 8
		public UIImageButton DeleteFightButton;	// Anchor - 24 UIImageButton - 11 UIButton - 11 Widget - 24
		public UIImageButton FightGoBackButton;	// Anchor - 25 UIImageButton - 12 UIButton - 12 Widget - 25
		public UIPanel FightDataPanel;	// Anchor - 26 Widget - 26 Panel - 9
		public UILabel FightDataMessage;	// Anchor - 27 UILabel - 5 Widget - 27
		public UILabel FightDataSendName;	// Anchor - 28 UILabel - 6 Widget - 28
		public UILabel FightDataTitle;	// Anchor - 29 UILabel - 7 Widget - 29
		public UILabel FightDataLabel;	// Anchor - 30 UILabel - 8 Widget - 30
		public UIImageButton FightingButton;	// Anchor - 31 UIImageButton - 13 UIButton - 13 Widget - 31
		public UIImageButton InfomationButton;	// Anchor - 32 UIImageButton - 14 UIButton - 14 Widget - 32
		public UIPanel PlayPanel;	// Anchor - 33 Widget - 33 Panel - 10
		public UITexture PlayBG;	// Anchor - 34 UITexture - 1 Widget - 34
		public UIPanel MailWritePanel;	// Anchor - 35 Widget - 35 Panel - 11
		/// <summary>
		/// InputData and InputTitle are bound as UIInput. Other views also use the name InputTitle,
		/// but each class lists its own names.
		/// </summary>
		public UIInput InputData;	// Anchor - 36 UILabel - 9 UIInput - 1 Widget - 36
		public UIInput InputTitle;	// Anchor - 37 UILabel - 10 UIInput - 2 Widget - 37
		public UILabel ReceiverName;	// Anchor - 38 UILabel - 11 Widget - 38
		public UIImageButton SendMailButton;	// Anchor - 39 UIImageButton - 15 UIButton - 15 Widget - 39
		public UIImageButton SelectFriendButton;	// Anchor - 40 UIImageButton - 16 UIButton - 16 Widget - 40
		public UISprite WinBG;	// Anchor - 41 UISprite - 1 Widget - 41

		public MailView ( )
		{
			// 41 names in field order.
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "VoiceChatButton" + "&" + "MailListPanel" + "&" + "GridList" + "&" + "Grid" + "&" + "GridListScrollBar" + "&" + "MailRecvPanel" + "&" + "DeleteMailButton" + "&" + "GoBackButton" + "&" + "MailDataPanel" + "&" + "MailDataMessage" + "&" + "MailDataSendName" + "&" + "MailDataTitle" + "&" + "MailDataLabel" + "&" + "MailInfoButton" + "&" + "MailMenuPanel" + "&" + "RecvPersonalButton" + "&" + "RefreshButton" + "&" + "WriteMailButton" + "&" + "RecvSystemButton" + "&" + "RecvReportButton" + "&" + "MailFightPanel" + "&" + "DeleteFightButton" + "&" + "FightGoBackButton" + "&" + "FightDataPanel" + "&" + "FightDataMessage" + "&" + "FightDataSendName" + "&" + "FightDataTitle" + "&" + "FightDataLabel" + "&" + "FightingButton" + "&" + "InfomationButton" + "&" + "PlayPanel" + "&" + "PlayBG" + "&" + "MailWritePanel" + "&" + "InputData" + "&" + "InputTitle" + "&" + "ReceiverName" + "&" + "SendMailButton" + "&" + "SelectFriendButton" + "&" + "WinBG";
			_windowName = "MailView";
			init ();
		}
	}
}
