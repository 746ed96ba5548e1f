-- fenmevik.db3 の表。列名はエンティティ (src/fenmevik_*.cs) のフィールド名と同じ
CREATE TABLE car (seq INTEGER PRIMARY KEY AUTOINCREMENT, number_car TEXT NOT NULL UNIQUE,
  date_first TEXT, date_val TEXT, maker TEXT, shatai TEXT, katasiki TEXT, engine TEXT, sitei TEXT, ruibetu TEXT,
  kname TEXT, kname2 TEXT, kubing TEXT, kaddress TEXT, ktel TEXT, kfax TEXT, kemail TEXT, ketc TEXT,
  date_created TEXT, date_updated TEXT);
CREATE TABLE user (seq INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, user TEXT, tel TEXT, date_updated TEXT);
CREATE TABLE company (seq INTEGER PRIMARY KEY, name TEXT, tel TEXT, address1 TEXT, address2 TEXT, address3 TEXT);
INSERT INTO company (seq, name, tel, address1, address2, address3) VALUES (1, '', '', '', '', '');
CREATE TABLE report (seq INTEGER PRIMARY KEY AUTOINCREMENT, seq_car TEXT, seq_inout TEXT, number_car TEXT,
  num_user TEXT, flag_delete TEXT, yome TEXT, running TEXT, date_created TEXT, date_updated TEXT,
  report1 INTEGER, report2 INTEGER);
CREATE TABLE report1 (seq INTEGER PRIMARY KEY AUTOINCREMENT, number_car TEXT, comment TEXT,
  name1 TEXT, name2 TEXT, name3 TEXT, name4 TEXT, ok1 TEXT, ok2 TEXT, ok3 TEXT, ok4 TEXT,
  error1 TEXT, error2 TEXT, error3 TEXT, error4 TEXT, comment1 TEXT, comment2 TEXT, comment3 TEXT, comment4 TEXT,
  yome TEXT, running TEXT, num_user TEXT, ok TEXT, file1_num TEXT, file2_num TEXT, file3_num TEXT, file4_num TEXT,
  date_created TEXT);
CREATE TABLE report1_list (seq INTEGER PRIMARY KEY AUTOINCREMENT, number_car TEXT, number_report TEXT,
  type TEXT, name TEXT, ok TEXT, error TEXT, comment TEXT);
CREATE TABLE report2 (seq INTEGER PRIMARY KEY AUTOINCREMENT, number_car TEXT, comment TEXT,
  file1_name TEXT, file1_num TEXT, index1 TEXT, file2_name TEXT, file2_num TEXT, index2 TEXT, list_index TEXT,
  date_created TEXT);
CREATE TABLE report3 (seq INTEGER, imagepass TEXT, passID INTEGER, updateflg INTEGER, comment TEXT, page INTEGER, topbottom INTEGER);
CREATE TABLE inout (seq INTEGER PRIMARY KEY AUTOINCREMENT, number_car TEXT, date_updated TEXT);
