global using Telvevan.Components.Dialogs;
global using System.Net.Http.Json;
global using MinoLix.Web.Shared;
global using MinoLix.Common.ViewModels;
