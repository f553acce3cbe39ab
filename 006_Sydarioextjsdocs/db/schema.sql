-- Tables and columns that the web application and its libraries read and write.
CREATE TABLE main_JG (id INTEGER PRIMARY KEY, mc nvarchar(50), bh nvarchar(50), ss int DEFAULT 0, lx nvarchar(20), px int DEFAULT 0, fzr int DEFAULT 0);
CREATE TABLE a_YH (id INTEGER PRIMARY KEY, xm nvarchar(50), mm nvarchar(50), comId int, userSF nvarchar(20), bm int, xb nvarchar(10), zp nvarchar(100), dh nvarchar(50), xx nvarchar(50), ex1 nvarchar(100));
CREATE TABLE a_XX (id INTEGER PRIMARY KEY, xm nvarchar(50), nr nvarchar(500), lb nvarchar(20), IP nvarchar(50), sj datetime DEFAULT CURRENT_TIMESTAMP);
CREATE TABLE b_QX (ym nvarchar(10), ID nvarchar(20));
CREATE TABLE kh_KH (id INTEGER PRIMARY KEY, mc nvarchar(100), bh nvarchar(50), lb nvarchar(50), gyszt nvarchar(50), dz nvarchar(200), yb nvarchar(20), dq nvarchar(50), gj nvarchar(50), wz nvarchar(100), fr nvarchar(50), zczj decimal(18,2), khyh nvarchar(100), zh nvarchar(50), lxr nvarchar(50), yddh nvarchar(50), lxrdh nvarchar(50), dh nvarchar(50), cz nvarchar(50), lxrbm nvarchar(50), lxremail nvarchar(100), jlsj datetime, jlz nvarchar(50), bz nvarchar(500));
CREATE TABLE kh_LXR (id INTEGER PRIMARY KEY, ss int, xm nvarchar(50), zw nvarchar(50), dh nvarchar(50), sj nvarchar(50), email nvarchar(100));
CREATE TABLE ht_ht (id INTEGER PRIMARY KEY, htmc nvarchar(100), htbh nvarchar(50), lb int, kh int, jlsj datetime, htje1 decimal(18,2), zt nvarchar(20), bz nvarchar(500));
CREATE TABLE ht_lb (id INTEGER PRIMARY KEY, lb nvarchar(50));
CREATE TABLE ht_h3 (id INTEGER PRIMARY KEY, ss int, zt nvarchar(20), qrz nvarchar(50), sfsj datetime, sm nvarchar(500));
CREATE TABLE xm (id INTEGER PRIMARY KEY, ProID int, XmName nvarchar(100), XmSignTime datetime, bz nvarchar(500));
