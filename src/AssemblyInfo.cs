using System.Reflection;
using System.Runtime.CompilerServices;

// 全般的な情報
// 
[assembly: AssemblyTitle("BottleTool")]
[assembly: AssemblyDescription("SSP でボトルメールをテストするためのツールのコンソール版")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Works")]
[assembly: AssemblyProduct("BottleTool")]
[assembly: AssemblyCopyright("Copyright (C) Example Works 2016")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyTrademark("")]
//
// アセンブリのバージョン情報は以下の 4 つの値から構成されています:
//
//      メジャー バージョン
//      マイナー バージョン 
//      ビルド番号
//      リビジョン
// 
// このように、すべての値を指定するか、下のように '*' をつかって
// ビルド番号およびリビジョン番号を既定値にしておくことができます。
[assembly: AssemblyVersion("3.0.0.*")]
