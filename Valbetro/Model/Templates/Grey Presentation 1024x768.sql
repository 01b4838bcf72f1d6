-- A template to apply to a presentation made from the blank one (Format > Apply template), after
-- template.sql: the same slide master and slides on a grey background picture of its own, and the
-- style Normal larger and yellow (a colour is written blue, green, red).
INSERT INTO App_Variables ([Name], [Value]) VALUES
	('TemplateName', 'Grey Presentation 1024x768'),
	('TemplateDescription', 'A presentation on a grey background, with large yellow text.'),
	('AppName', 'Grey Presentation 1024x768');

-- A 64x48 grey PNG.
CREATE TEMP TABLE grey AS SELECT writefile('HDMedia/Grey.png',
	X'89504E470D0A1A0A0000000D49484452000000400000003008020000002E29EB480000003F4944415478DAEDCF310D00000C03A04AAFF45AD8BB041C903E170101010101010101010101010101010101010101010101010101010101010101010181AB013A9D010F8CDB79030000000049454E44AE426082') AS bytes;

UPDATE Assets SET Filename = 'Grey.png' WHERE [Type] = 'BK';

UPDATE [style] SET FontSize = 24, foreColor = '00FFFF';
