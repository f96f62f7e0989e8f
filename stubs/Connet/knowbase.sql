-- Stand-in for the Connet knowledge engine (not to be had): the knowledge-base tables
-- from which Connet.Server loads a domain. Plain SQLite-compatible SQL.

-- A knowledge tree; a support tree has a comment containing 支撑知识树.
CREATE TABLE IF NOT EXISTS knowTree (
    treeName NVARCHAR(50) PRIMARY KEY,
    comment  NVARCHAR(200)
);

-- A node of a tree. Its parent is the node of the same tree whose serial is the
-- longest proper prefix of its own (01 -> 0101 -> 010101); nodes without one are roots.
CREATE TABLE IF NOT EXISTS knowNode (
    treeName NVARCHAR(50)  NOT NULL,
    serial   NVARCHAR(50)  NOT NULL,
    name     NVARCHAR(100) NOT NULL,
    PRIMARY KEY (treeName, serial)
);

-- One row a concept. Concepts sharing a thesaurus name form one thesaurus
-- (isMain: the main word of it; isSynon: a true synonym).
CREATE TABLE IF NOT EXISTS concept (
    concName  NVARCHAR(100) PRIMARY KEY,
    thesaurus NVARCHAR(100),
    isMain    INT NOT NULL DEFAULT 0,
    isSynon   INT NOT NULL DEFAULT 1
);

-- The concept is associated with the node treeName + serial.
CREATE TABLE IF NOT EXISTS assoc (
    concName NVARCHAR(100) NOT NULL,
    treeName NVARCHAR(50)  NOT NULL,
    serial   NVARCHAR(50)  NOT NULL,
    PRIMARY KEY (concName, treeName, serial)
);

-- An attribute: of the node treeName + serial where concName is NULL,
-- of the concept concName where it is set. attrName and attrValue read as the
-- concept of that name where there is one, else as the text.
CREATE TABLE IF NOT EXISTS attribute (
    treeName  NVARCHAR(50),
    serial    NVARCHAR(50),
    concName  NVARCHAR(100),
    attrName  NVARCHAR(100) NOT NULL,
    attrValue NVARCHAR(400)
);
