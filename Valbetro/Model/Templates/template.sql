-- The rows every template holds (after schema.sql, before the template's own script): a 1024x768
-- screen, three of the Presenter's commands, the media folder HDMedia with a blank placeholder
-- picture, one style, the slide master _BlankSlide, and the four slides a presentation keeps (Title
-- Page, Main Menu, Control Panel, Exit Page) on it, each with the placeholder as its background.
INSERT INTO App_Variables ([Name], [Value]) VALUES
	('InitialPage', 'Title Page'),
	('ScreenWidth', '1024'),
	('ScreenHeight', '768'),
	('SynchURL', ' '),
	('Access_Username', ' '),
	('Access_Password', ' ');

-- The Presenter's commands that the Editor offers for an asset's events (EventPickerDialog), by
-- their parameters: a jump to a slide and layer, interactive then linear, and an asset shown or
-- hidden, whose ActorName the link checker looks for on the slide.
INSERT INTO LOOKUP_COMMANDS (Command, [Description]) VALUES
	('GotoPage(InteractiveSlide,InteractiveLayer,LinearSlide,LinearLayer)', 'Goes to another slide and layer.'),
	('ActorShow(ActorName)', 'Shows an asset of the slide.'),
	('ActorHide(ActorName)', 'Hides an asset of the slide.');

INSERT INTO app_MediaPaths (Number, [Name], Device, Volume, [Path]) VALUES (1, 'HDMedia', 'HD', '', 'HDMedia');

-- A 1x1 black PNG, written beside the template file.
CREATE TEMP TABLE art AS SELECT writefile('HDMedia/Blank.png',
	X'89504E470D0A1A0A0000000D4948445200000001000000010802000000907753DE0000000C4944415478DA63606060000000040001C8EAEBF90000000049454E44AE426082') AS bytes;

-- No font name: the system's sans-serif face.
INSERT INTO [style] ([Name], FontName, FontSize, IsBold, IsUnderline, IsItalic, foreColor, backColor)
	VALUES ('Normal', NULL, 12, 0, 0, 0, 'FFFFFF', '');

INSERT INTO SlideMaster (PageName, ShowInHistory, PrintablePage, DefaultLayer) VALUES ('_BlankSlide', 1, 1, '1');

INSERT INTO Pages (PageName, PageDisplayName, TreeIndex, [Index], Keywords, [Use], ShowInHistory, SpeakerNotes,
	PrintablePage, OnLoad, OnShow, SlideMaster, DefaultLayer) VALUES
	('Title Page', 'Title Page', '00', '~Title Page~', '~Title Page~', 1, 1, NULL, 1, '', '', '_BlankSlide', '1'),
	('Main Menu', 'Main Menu', '01', '~Main Menu~', '~Main Menu~', 1, 1, NULL, 1, '', '', '_BlankSlide', '1'),
	('Control Panel', 'Control Panel', '02', '~Control Panel~', '~Control Panel~', 1, 1, NULL, 1, '', '', '_BlankSlide', '1'),
	('Exit Page', 'Exit Page', '03', '~Exit Page~', '~Exit Page~', 1, 1, NULL, 1, '', '', '_BlankSlide', '1');

-- The background of the master (IsTemplate 1) and of each slide.
INSERT INTO Assets (PageName, [Name], [Use], [Order], Comment, [Type], MediaPath, Filename, MouseLeftClick,
	MouseRightClick, MouseRollover, Layer, HighlightGroup, [Left], [Top], [Width], [Height], AutoSize, Effect,
	Delay, Grain, Caption, Alignment, ForeColor, BackColor, Highlight, HighBackColor, RollOverCursor, Loops,
	Transparent, HSpotFileName, DisplayMode, EnabledMode, OnLoad, OnShow, OnHide, OnPlayToEnd, [Data], ToolTip,
	Dither, [Dim], IsTemplate, [Group], StyleName)
	SELECT PageName, 'Background', 1, 0, '', 'BK', 1, 'Blank.png', '', '', '', 'ALL', 0, 0, 0, 1024, 768, 1, 0,
		0, 1, '', 'Left', '', '', '', '', '', 0, '', '', 3, 3, '', '', '', '', '', '', 0, '', IsTemplate, NULL, NULL
	FROM (SELECT PageName, 0 AS IsTemplate FROM Pages UNION ALL SELECT PageName, 1 FROM SlideMaster);
