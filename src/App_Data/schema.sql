-- The database behind Models/Model1.*: a table for each model class, named as the class.
CREATE TABLE IF NOT EXISTS "user" (username text PRIMARY KEY, pwd text, fname text, lname text, dob text, gender text,
    address text, email text, phone text, type text, question text, answer text, path text, "joinDate" text);
CREATE TABLE IF NOT EXISTS "educationAndexperience" ("Id" serial PRIMARY KEY, username text, degree text, experties text,
    qualification text, "workPlace" text, experience text);
CREATE TABLE IF NOT EXISTS "group" ("groupId" serial PRIMARY KEY, "groupName" text, owner text, "creationTime" text,
    "noOfPost" int NOT NULL, "desc" text);
CREATE TABLE IF NOT EXISTS post ("postId" serial PRIMARY KEY, "groupId" int NOT NULL, owner text, time text, type text,
    path text, text text, "like" int NOT NULL, dislike int NOT NULL);
CREATE TABLE IF NOT EXISTS comment ("cId" serial PRIMARY KEY, "postId" int NOT NULL, username text, comment text,
    "like" int NOT NULL, unlike int NOT NULL);
CREATE TABLE IF NOT EXISTS "like" ("lId" serial PRIMARY KEY, "pId" int, "cId" int, username text, status int NOT NULL);
