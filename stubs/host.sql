-- Stand-in for DNN's host schema: portal 0's pages, the modules placed on them with their settings,
-- the installed packages, and the folders and files of the home directory Portals/0/. Seed: two
-- pages, each with one LastModified and one Unoslider module; a root folder and one sub-folder.
CREATE TABLE Packages (Name VARCHAR(200) PRIMARY KEY, Version VARCHAR(20));
CREATE TABLE Tabs (TabID INT AUTO_INCREMENT PRIMARY KEY, PortalID INT NOT NULL, TabName VARCHAR(200) NOT NULL, LastModifiedOnDate DATETIME NOT NULL);
CREATE TABLE Modules (ModuleID INT AUTO_INCREMENT PRIMARY KEY, TabID INT NOT NULL, ModuleTitle VARCHAR(200) NOT NULL, PackageName VARCHAR(200) NOT NULL);
CREATE TABLE ModuleSettings (ModuleID INT NOT NULL, SettingName VARCHAR(50) NOT NULL, SettingValue TEXT, PRIMARY KEY (ModuleID, SettingName));
CREATE TABLE Folders (FolderID INT AUTO_INCREMENT PRIMARY KEY, PortalID INT NOT NULL, FolderPath VARCHAR(300) NOT NULL);
CREATE TABLE Files (FileID INT AUTO_INCREMENT PRIMARY KEY, FolderID INT NOT NULL, FileName VARCHAR(250) NOT NULL, Extension VARCHAR(20) NOT NULL);
CREATE FUNCTION getdate() RETURNS DATETIME RETURN NOW();

INSERT INTO Tabs (TabID, PortalID, TabName, LastModifiedOnDate) VALUES (1, 0, 'Home', '2026-01-05 09:30:00'), (2, 0, 'About', '2026-02-10 16:45:00');
INSERT INTO Modules (ModuleID, TabID, ModuleTitle, PackageName) VALUES
  (1, 1, 'Last Modified', 'Bravatia.Modules.LastModified'), (2, 1, 'Slider', 'Bravatia.Modules.Unoslider'),
  (3, 2, 'Last Modified', 'Bravatia.Modules.LastModified'), (4, 2, 'Slider', 'Bravatia.Modules.Unoslider');
INSERT INTO Folders (FolderID, PortalID, FolderPath) VALUES (1, 0, ''), (2, 0, 'Images/');
