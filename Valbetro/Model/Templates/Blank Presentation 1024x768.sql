-- The blank template that Template.FindBySize finds for a 1024x768 screen (after template.sql).
INSERT INTO App_Variables ([Name], [Value]) VALUES
	('TemplateName', 'Blank Presentation 1024x768'),
	('TemplateDescription', 'A blank presentation, 1024 by 768.'),
	('AppName', 'Blank Presentation 1024x768');
