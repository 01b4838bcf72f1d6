-- The tables of a presentation (.opf) and of a template (.opt): every table and column that the
-- model and the Editor read or write, in the plainest types that give back what the code casts
-- to (Mono.Data.Sqlite returns BIT as bool, SMALLINT as short, INT as int, REAL as float, TEXT
-- as string). Names are kept unique by the code itself: the loader refuses two slides of one
-- name, so no table holds a key.

-- Settings by name: AppName, InitialPage, ScreenWidth, ScreenHeight, TemplateName,
-- TemplateDescription, SynchURL, Access_Username, Access_Password.
CREATE TABLE App_Variables (
	[Name] TEXT,
	[Value] TEXT
);

-- The slides; TreeIndex holds two digits per level of the slide tree, NULL out of it.
CREATE TABLE Pages (
	PageName TEXT,
	PageDisplayName TEXT,
	TreeIndex TEXT,
	[Index] TEXT,
	Keywords TEXT,
	[Use] BIT,
	ShowInHistory BIT,
	SpeakerNotes TEXT,
	PrintablePage BIT,
	OnLoad TEXT,
	OnShow TEXT,
	SlideMaster TEXT,
	DefaultLayer TEXT
);

CREATE TABLE SlideMaster (
	PageName TEXT,
	ShowInHistory BIT,
	PrintablePage BIT,
	DefaultLayer TEXT
);

-- The assets of slides and, with IsTemplate set, of slide masters; PageName names either.
CREATE TABLE Assets (
	PageName TEXT,
	[Name] TEXT,
	[Use] BIT,
	[Order] SMALLINT,
	Comment TEXT,
	[Type] TEXT,
	MediaPath INT,
	Filename TEXT,
	MouseLeftClick TEXT,
	MouseRightClick TEXT,
	MouseRollover TEXT,
	Layer TEXT,
	HighlightGroup SMALLINT,
	[Left] INT,
	[Top] INT,
	[Width] INT,
	[Height] INT,
	AutoSize SMALLINT,
	Effect SMALLINT,
	Delay SMALLINT,
	Grain SMALLINT,
	Caption TEXT,
	FontName TEXT,
	FontSize REAL,
	FontBold BIT,
	FontItalic BIT,
	FontUnderline BIT,
	Alignment TEXT,
	Leading SMALLINT,
	ForeColor TEXT,
	BackColor TEXT,
	Highlight TEXT,
	HighBackColor TEXT,
	RollOverCursor TEXT,
	Loops SMALLINT,
	Transparent TEXT,
	HSpotFileName TEXT,
	DisplayMode SMALLINT,
	EnabledMode SMALLINT,
	OnLoad TEXT,
	OnShow TEXT,
	OnHide TEXT,
	OnPlayToEnd TEXT,
	[Data] TEXT,
	ToolTip TEXT,
	[Format] TEXT,
	Dither BIT,
	[Dim] TEXT,
	IsTemplate BIT,
	[Group] TEXT,
	StyleName TEXT
);

CREATE TABLE [style] (
	[Name] TEXT,
	FontName TEXT,
	FontSize REAL,
	IsBold BIT,
	IsUnderline BIT,
	IsItalic BIT,
	foreColor TEXT,
	backColor TEXT
);

-- Media folders, Path relative to the presentation's folder; Device is CD or HD.
CREATE TABLE app_MediaPaths (
	Number INT,
	[Name] TEXT,
	Device TEXT,
	Volume TEXT,
	[Path] TEXT
);

-- The custom palette: Color is an ARGB value.
CREATE TABLE Cyb_Colors (
	[Index] INT,
	Color INT
);

CREATE TABLE LOOKUP_COMMANDS (
	Command TEXT,
	[Description] TEXT
);

-- Guide lines: axis is a GuideLineAxis value.
CREATE TABLE Guides (
	id INT,
	position INT,
	axis INT
);

-- More files in use, which the Editor's Move Unused Files keeps (it only reads these two tables).
CREATE TABLE Assets_Common (
	FileName TEXT,
	Highlight TEXT,
	RolloverCursor TEXT,
	HSpotFileName TEXT,
	[Dim] TEXT
);

CREATE TABLE Configurator_Assets (
	FileName TEXT,
	RolloverCursor TEXT
);
