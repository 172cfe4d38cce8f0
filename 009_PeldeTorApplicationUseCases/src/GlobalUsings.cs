global using PeldeTor.Application.Abstractions;
global using PeldeTor.Application.Use_Cases.Interfaces;
global using PeldeTor.Domain.Shared;
global using Microsoft.AspNetCore.Http;
