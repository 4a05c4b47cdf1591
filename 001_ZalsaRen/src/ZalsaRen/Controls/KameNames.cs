// 旧名 Kame* は同じクラスを指す
global using KamePanel = ZalsaRen.WellavioPanel;
global using KameBasicBox = ZalsaRen.WellavioBasicBox;
global using KamePanelNoDraw = ZalsaRen.WellavioPanelNoDraw;
global using KameFillImageBox = ZalsaRen.WellavioFillImageBox;
global using KameMutiImageL1 = ZalsaRen.WellavioMutiImageL1;
global using KameImageListBox = ZalsaRen.WellavioImageListBox;
global using KameFrame = ZalsaRen.WellavioFrame;
global using KameScopeLayer2D = ZalsaRen.WellavioScopeLayer2D;
global using KameScopeLayer3D = ZalsaRen.WellavioScopeLayer3D;
global using KameScopeFooter = ZalsaRen.WellavioScopeFooter;
// WellavioScopeLayer2D/3D の基底は ScopeWindow.cs の KameScopeLayer
global using WellavioScopeLayer = ZalsaRen.KameScopeLayer;
