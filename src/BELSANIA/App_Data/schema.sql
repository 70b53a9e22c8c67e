CREATE TABLE Users (Id integer PRIMARY KEY, firstName text, lastName text, username text, email text, password text, secQ text, secA text, profilePic text, status text, type text, age int);
CREATE TABLE Hotels (Id integer PRIMARY KEY, name text, description text, MaxPrice text, city text, address text, phoneNumber text, faxNo text, adminRating int NOT NULL, picturePath text);
CREATE TABLE Comments (Id integer PRIMARY KEY, hid int NOT NULL, cid int NOT NULL, rating int NOT NULL, firstName text, lastName text, comment1 text, date text);
CREATE TABLE Reservations (Id integer PRIMARY KEY, cid int NOT NULL, hid int NOT NULL, name text, checkin text, checkout text, children int NOT NULL, adults int NOT NULL, message text);
