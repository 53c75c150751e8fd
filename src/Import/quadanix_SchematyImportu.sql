-- Tabele programu, z których importery czytają schematy kolumn (WczytajSchemat) i rodzaj
-- synchronizacji schematu; zakłada je wywołujący w bazie programu przed pierwszym importem.
CREATE TABLE [dbo].[quadanix_SchematyKolumny](
[tps_IdSchematu] [int] NOT NULL,
[tps_NazwaPola] [varchar](255) COLLATE Polish_CI_AS NOT NULL,
[tps_NrKolumny] [int] NOT NULL
) ON [PRIMARY];
CREATE TABLE [dbo].[quadanix_SchematyImportuObiektow_PoleSync](
[tps_IdSchematuPS] [int] NOT NULL,
[tps_Pole] [int] NULL
) ON [PRIMARY];
