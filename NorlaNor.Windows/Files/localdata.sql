-- Schema of the empty local database that the program ships as Files\localdata.sdf (built by the build).
CREATE TABLE "AppProperties" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "PropertyName" nvarchar(100) NOT NULL,
    "PropertyValue" nvarchar(4000) NULL
);
CREATE TABLE "Categories" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "CategoryName" nvarchar(100) NOT NULL
);
CREATE TABLE "TranslateHistories" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "LanguageFrom" nvarchar(100) NULL,
    "LanguageTo" nvarchar(100) NULL,
    "OriginalText" ntext NULL,
    "Translation" ntext NULL,
    "DateAdded" datetime NULL
);
CREATE TABLE "Translations" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "LanguageFrom" nvarchar(20) NOT NULL,
    "LanguageTo" nvarchar(20) NOT NULL,
    "TextFrom" ntext NOT NULL,
    "TextTo" ntext NOT NULL,
    "IsEnabled" bit NOT NULL,
    "ShowCount" int NOT NULL,
    "CategoryID" int NOT NULL REFERENCES "Categories" ("ID"),
    "DateAdded" datetime NOT NULL,
    "DateLearned" datetime NULL,
    "DateUpdatedUTC" datetime NOT NULL,
    "IsSynced" bit NOT NULL,
    "RecordGUID" nvarchar(40) NULL
);
INSERT INTO "Categories" ("ID", "CategoryName") VALUES (1, 'General');
