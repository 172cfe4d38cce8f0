using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.UserInfo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace IntegrationHV.Aggregates.Requests.UserInfo
{
    /// <summary>
    /// A person as the device stores them. The numOf counts are reported by the device, and the
    /// deleteUser, checkUser and addUser flags choose the operation.
    /// </summary>
    public interface IUserInfo
    {

        public string belongGroup { get; set; } /// Código do grupo ao ao qual o usuário pertence.
        public bool closeDelayEnabled { get; set; }
        public string doorRight { get; set; } /// Número da porta relacionada com o modelo do plano.
        public string employeeNo { get; set; } /// Código Atribuído pelo usuário, normalmente é a chave primária do nome do usuário. id único 
        public int floorNumber { get; set; } /// Número do andar do usuário.
        public bool localUIRight { get; set; } /// Autorização para operar no terminal
        public short maxOpenDoorTime { get; set; } /// Máximo de números de atuações da porta
        public string name { get; set; } /// Nome do usuário ( limitado em 32 caracteres Byte )
        public int numOfCard { get; set; } /// Número de cartões adicionados ao usuário.
        public int numOfFace { get; set; } /// Número de imagens de rosto adicionadas ao usuário.
        public int numOfFP { get; set; } /// Número de impressões digitais adicionadas ao usuário.
        public int openDoorTime { get; set; } /// Número de vezes que o dispositivo deve acesso a porta
        public string password { get; set; } /// Senha do usuário.
        public List<RightPlan> RightPlan { get; set; } /// Lista de tipo RightPlan
       public int roomNumber { get; set; } /// Número do quarto ou da sala do usuário.
        public string userType { get; set; } /// Tipo do usuário (Normal)
        public Valid Valid { get; set; } /// Data e hora que a pessoa está autorizada a passar pelo dispositivo
        public bool deleteUser { get; set; } /// indica se caso vir true, deleta o usuario
       public bool doubleLockRight { get; set; } /// permite usar a porta como trava dupla
        public string userVerifyMode { get; set; } /// tipo de verificação do usuário_ BEGIN
        public bool checkUser { get; set; } /// verifica se o usuario já existe
        public bool addUser { get; set; } /// adiciona o usuario caso tiver configurado como true
        public string[] callNumbers { get; set; } /// números de telefone do usuário
        public int[] floorNumbers { get; set; } /// números de andar do usuário
        public string gender { get; set; } /// Gênero do usuário: male: masculino, female: feminino
        /// <summary>
        /// Adds a plan to the RightPlan list, which must not be null.
        /// </summary>
        public void AddRightPlan(RightPlan plan);
    }
}
