CREATE TABLE "Categories" (
    "ID" serial PRIMARY KEY,
    "Name" text,
    "Path" text
);

CREATE TABLE "Documents" (
    "ID" serial PRIMARY KEY,
    "Name" text,
    "Suffix" text,
    "CategoryID" integer,
    "DateCreated" timestamp
);
