global using __Blazor.MinoLix.Web.Shared.DialogContents.DevicePairDialogContent;
global using Telvevan.Components.Dialogs;
global using System.Net.Http.Json;
global using MinoLix.Web.Shared;
global using MinoLix.Common.ViewModels;
global using MinoLix.Common.ViewModels.Login;
