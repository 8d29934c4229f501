-- A database of the previous application, as the legacy import reads it: two members.
CREATE TABLE [dbo].[Persons] ([ID] uniqueidentifier NOT NULL PRIMARY KEY, [RegisterID] nvarchar(20), [Given] nvarchar(50), [Family] nvarchar(50),
    [Father] nvarchar(50), [BirthDate] datetime, [RegisterDate] datetime, [Email] nvarchar(100), [MobilePhone] nvarchar(20));
INSERT INTO [dbo].[Persons] VALUES ('6f1c2a52-8d3e-4c59-9a51-0c3b1f7e2a01', '101', N'Μαρία', N'Παπαδοπούλου', N'Γεώργιος', '1970-03-15', '1995-06-01', 'maria@example.gr', '6900000001');
INSERT INTO [dbo].[Persons] VALUES ('6f1c2a52-8d3e-4c59-9a51-0c3b1f7e2a02', '102', N'Νίκος', N'Γεωργίου', N'Ιωάννης', '1965-11-02', '1990-01-10', NULL, '6900000002');
