-- check.db3: 使用承諾。1 行、空 = 未同意
CREATE TABLE checked (checked TEXT);
INSERT INTO checked (checked) VALUES ('');
