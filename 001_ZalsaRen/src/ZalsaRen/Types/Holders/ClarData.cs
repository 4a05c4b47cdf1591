// クラリファイアの状態 ClarData は FreqFormat2.cs の ClarFormat (値型: 表示済みの値と比べるためコピーされる)
global using ClarData = ZalsaRen.ClarFormat;
