-- A small bid section for the example: section BD1, the tender (ZB001) and two bidders, T1 and T2,
-- each with unit project 01 (土建) under single project 1. Load it into the database that
-- db/start.sh started (see the README).
--   bill items: T1 quotes 挖一般土方 at a wrong quantity; T2 lacks 回填方 and adds 挖沟槽土方
--   other items: T2 states the provisional sum (暂列金额) at 45000 for the tender's 50000
--   provisional sums: T1 names item 2 wrongly; T2 lacks item 2
--   estimated materials: T1 prices C01 at 4100 for 4000; T2 adds C09

insert into PingBiao_KaiBiaoTouBiao (BiaoDuanGuid, DanWeiGuid, DanWeiName, TouBiaoTotal) values
  ('BD1', 'T1', '甲建设', 1085000),
  ('BD1', 'T2', '乙建设', 1050000);

insert into PingBiao_DanWeiGC (BiaoDuanGuid, DanWeiGuid, GCType, DanWeiGCNo, DanWeiGCName, Parent_No) values
  ('BD1', 'ZB001', '1', '1', '综合楼', null), ('BD1', 'ZB001', '2', '01', '土建', '1'),
  ('BD1', 'T1', '1', '1', '综合楼', null), ('BD1', 'T1', '2', '01', '土建', '1'),
  ('BD1', 'T2', '1', '1', '综合楼', null), ('BD1', 'T2', '2', '01', '土建', '1');

insert into PingBiao_ZB_QingDanItem (BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, QingDanNO, QingDanName, XiangMuTZ, Unit, Quantity) values
  ('BD1', '01', '土建', '010101001001', '平整场地', '三类土', 'm2', 1000),
  ('BD1', '01', '土建', '010101002001', '挖一般土方', '三类土，深2m', 'm3', 500),
  ('BD1', '01', '土建', '010103001001', '回填方', '夯填', 'm3', 300);

insert into PingBiao_TB_QingDanItem (BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName, QingDanNO, QingDanName, XiangMuTZ, Unit,
  Quantity, ZongHeUnitPrice, ZongHeTotalPrice) values
  ('BD1', 'T1', '甲建设', '01', '土建', '010101001001', '平整场地', '三类土', 'm2', 1000, 5, 5000),
  ('BD1', 'T1', '甲建设', '01', '土建', '010101002001', '挖一般土方', '三类土，深2m', 'm3', 450, 30, 13500),
  ('BD1', 'T1', '甲建设', '01', '土建', '010103001001', '回填方', '夯填', 'm3', 300, 20, 6000),
  ('BD1', 'T2', '乙建设', '01', '土建', '010101001001', '平整场地', '三类土', 'm2', 1000, 4.5, 4500),
  ('BD1', 'T2', '乙建设', '01', '土建', '010101002001', '挖一般土方', '三类土，深2m', 'm3', 500, 28, 14000),
  ('BD1', 'T2', '乙建设', '01', '土建', '010101003001', '挖沟槽土方', '三类土', 'm3', 80, 40, 3200);

insert into PingBiao_ZB_OtherItem (BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, OrderNum, OtherItemName, TotalPrice) values
  ('BD1', '01', '土建', '1', '暂列金额', 50000);
insert into PingBiao_TB_OtherItem (BiaoDuanGuid, DanWeiGuid, DanWeiGCNo, DanWeiGCName, OrderNum, OtherItemName, TotalPrice) values
  ('BD1', 'T1', '01', '土建', '1', '暂列金额', 50000),
  ('BD1', 'T2', '01', '土建', '1', '暂列金额', 45000);

insert into PingBiao_ZB_ZanLieJEMX (BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, Xh, Mc, Dw, ZdJe) values
  ('BD1', '01', '土建', '1', '工程量偏差', '项', 30000),
  ('BD1', '01', '土建', '2', '设计变更', '项', 20000);
insert into PingBiao_TB_ZanLieJEMX (BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName, Xh, Mc, Dw, ZdJe) values
  ('BD1', 'T1', '甲建设', '01', '土建', '1', '工程量偏差', '项', 30000),
  ('BD1', 'T1', '甲建设', '01', '土建', '2', '变更签证', '项', 20000),
  ('BD1', 'T2', '乙建设', '01', '土建', '1', '工程量偏差', '项', 30000);

insert into PingBiao_ZB_CaiLiaoZGMX (BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, Clbh, Mc, Ggxh, Dw, Dj) values
  ('BD1', '01', '土建', 'C01', '钢筋', 'HRB400', 't', 4000),
  ('BD1', '01', '土建', 'C02', '水泥', 'P.O42.5', 't', 500);
insert into PingBiao_TB_CaiLiaoZGMX (BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName, Clbh, Mc, Ggxh, Dw, Dj) values
  ('BD1', 'T1', '甲建设', '01', '土建', 'C01', '钢筋', 'HRB400', 't', 4100),
  ('BD1', 'T1', '甲建设', '01', '土建', 'C02', '水泥', 'P.O42.5', 't', 500),
  ('BD1', 'T2', '乙建设', '01', '土建', 'C01', '钢筋', 'HRB400', 't', 4000),
  ('BD1', 'T2', '乙建设', '01', '土建', 'C02', '水泥', 'P.O42.5', 't', 500),
  ('BD1', 'T2', '乙建设', '01', '土建', 'C09', '石子', '碎石', 'm3', 80);
