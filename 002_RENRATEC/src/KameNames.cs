// この設定プログラムが使う旧名 (ZalsaRen/Controls/KameNames.cs の一部; 本体はスコープ類まで含むため)
global using KamePanel = ZalsaRen.WellavioPanel;
