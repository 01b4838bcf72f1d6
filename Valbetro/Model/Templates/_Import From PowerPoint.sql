-- The template that the PowerPoint importer makes a new presentation from (after template.sql):
-- its master _BlankSlide also holds the four nav buttons and the button bar that the importer
-- moves into place on every slide.
INSERT INTO App_Variables ([Name], [Value]) VALUES
	('TemplateName', '_Import From PowerPoint'),
	('TemplateDescription', 'The presentation a PowerPoint import starts from.'),
	('AppName', '_Import From PowerPoint');

INSERT INTO Assets (PageName, [Name], [Use], [Order], Comment, [Type], MediaPath, Filename, MouseLeftClick,
	MouseRightClick, MouseRollover, Layer, HighlightGroup, [Left], [Top], [Width], [Height], AutoSize, Effect,
	Delay, Grain, Caption, Alignment, ForeColor, BackColor, Highlight, HighBackColor, RollOverCursor, Loops,
	Transparent, HSpotFileName, DisplayMode, EnabledMode, OnLoad, OnShow, OnHide, OnPlayToEnd, [Data], ToolTip,
	Dither, [Dim], IsTemplate, [Group], StyleName)
	SELECT '_BlankSlide', [Name], 1, [Order], Comment, [Type], 1, Filename, Command, '', '', 'ALL', 0, [Left], 728,
		[Width], 40, 1, 0, 0, 1, '', 'Left', '', '', '', '', '', 0, '', '', Mode, Mode, '', '', '', '', '', '', 0, '',
		1, NULL, NULL
	FROM (SELECT 'ButtonBar' AS [Name], 1 AS [Order], '' AS Comment, 'BB' AS [Type], '' AS Filename, '' AS Command,
			0 AS [Left], 1024 AS [Width], 3 AS Mode
		UNION ALL SELECT 'LEFTNAVARROW', 2, 'Nav Button - Left', 'NB', 'Blank.png', 'GotoPage(left,0,left,0)', 824, 40, 3
		UNION ALL SELECT 'UPNAVARROW', 3, 'Nav Button - Up', 'NB', 'Blank.png', 'GotoPage(up,0)', 874, 40, 1
		UNION ALL SELECT 'DOWNNAVARROW', 4, 'Nav Button - Down', 'NB', 'Blank.png', 'GotoPage(down,0)', 924, 40, 1
		UNION ALL SELECT 'RIGHTNAVARROW', 5, 'Nav Button - Right', 'NB', 'Blank.png', 'GotoPage(right,0,right,0)', 974, 40, 3);
